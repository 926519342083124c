/// <summary>
/// Defines integer message codes grouped by range: 700s for match start and training drills, 800s
/// for game readiness and player or stadium updates, 1000 for a quality change, 1200s for camera
/// zoom and pan controls, and 1400s for rewards and action feedback.
/// </summary>
[System.Serializable]
public class MatchMessage : UnityEngine.MonoBehaviour {
    public MatchMessage() {
    }
    /// <summary>
    /// The codes are static but not readonly, so any code can reassign them at run time; each value
    /// here is distinct.
    /// </summary>
    [System.NonSerialized]
    public static int MATCH_BEGIN = 700;
    [System.NonSerialized]
    public static int MATCH_RESUME = 701;
    [System.NonSerialized]
    public static int TRAINING_SIDELINE = 702;
    [System.NonSerialized]
    public static int TRAINING_DRILLSTART = 703;
    [System.NonSerialized]
    public static int TRAINING_DRILLEND = 704;
    [System.NonSerialized]
    public static int TRAINING_DRILLCLICK = 705;
    [System.NonSerialized]
    public static int GAME_READY = 800;
    [System.NonSerialized]
    public static int UPDATE_PLAYERS = 801;
    [System.NonSerialized]
    public static int UPDATE_STADIUM = 802;
    [System.NonSerialized]
    public static int GAME_QUALITY_CHANGE = 1000;
    [System.NonSerialized]
    public static int CONTROL_ZOOM_IN = 1201;
    [System.NonSerialized]
    public static int CONTROL_ZOOM_OUT = 1202;
    [System.NonSerialized]
    public static int CONTROL_OVERALL = 1203;
    [System.NonSerialized]
    public static int CONTROL_PAN_UP = 1204;
    [System.NonSerialized]
    public static int CONTROL_PAN_DOWN = 1205;
    [System.NonSerialized]
    public static int CONTROL_PAN_LEFT = 1206;
    [System.NonSerialized]
    public static int CONTROL_PAN_RIGHT = 1207;
    [System.NonSerialized]
    public static int REWARD_GENERATE = 1400;
    [System.NonSerialized]
    public static int SPAWN_ACTION_FEEDBACK = 1401;
}
