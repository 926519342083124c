// The shape of the swipe a GestureArrow asks for.
public class Gesture
{
	public static readonly Gesture CIRCLE_COUNTERCLOCK = new Gesture();
}
