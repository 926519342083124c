/*
 * Holds the last location in static fields that the game reads. parser decodes a JSON reply and,
 * when it has admCode, copies street, admName and admCode, sets status 0 and marks the source as
 * push; otherwise status becomes 2 and every other field keeps its old value.
 */
using System.Collections;

[System.Serializable]
public class GPS
{
	[System.NonSerialized]
	public static int FOME_SERVER = 0;
	[System.NonSerialized]
	public static int FOME_PUSH = 1;

	[System.NonSerialized]
	public static float latitude;
	[System.NonSerialized]
	public static float longitude;
	[System.NonSerialized]
	public static string street = string.Empty;
	[System.NonSerialized]
	public static string admName = string.Empty;
	[System.NonSerialized]
	public static string admCode = string.Empty;
	[System.NonSerialized]
	public static int status;
	[System.NonSerialized]
	public static bool success;
	[System.NonSerialized]
	public static int from;

	// The push service's answer to getLatestLocation (GameMain.onLocationReceived), in the fields the game
	// server keeps: {"street": …, "admName": …, "admCode": …}.
	public static void parser(string p_result)
	{
		Hashtable location = MiniJSON.MiniJSON.jsonDecode(p_result) as Hashtable;
		if (location != null && location["admCode"] != null)
		{
			street = System.Convert.ToString(location["street"]);
			admName = System.Convert.ToString(location["admName"]);
			admCode = System.Convert.ToString(location["admCode"]);
			status = 0;
			from = FOME_PUSH;
		}
		else
		{
			status = 2;
		}
		// This is set on both paths: success says that an answer came, and status says whether it
		// held a location.
		success = true;
	}
}
