/// <summary>
/// Holds one shared instance that stands for the counterclockwise circle gesture.
/// </summary>
public class Gesture
{
	public static readonly Gesture CIRCLE_COUNTERCLOCK = new Gesture();
}
