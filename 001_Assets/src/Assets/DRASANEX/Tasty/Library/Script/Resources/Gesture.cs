// The shape of the swipe a GestureArrow asks for.
public enum Gesture
{
	CIRCLE_COUNTERCLOCK
}
