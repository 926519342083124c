/// <summary>
/// Numbers the five court positions plus a zone value.
/// </summary>
[System.Serializable]
public class PlayerPositions {
    /// <summary>
    /// Has no initializer, so it takes the int default 0; the positions run 0 to 4 and ZONE is 6,
    /// with no field for 5.
    /// </summary>
    [System.NonSerialized]
    public static int POINT_GUARD;
    public PlayerPositions() {
    }
    [System.NonSerialized]
    public static int SHOOTING_GUARD = 1;
    [System.NonSerialized]
    public static int SMALL_FORWARD = 2;
    [System.NonSerialized]
    public static int POWER_FORWARD = 3;
    [System.NonSerialized]
    public static int CENTER = 4;
    [System.NonSerialized]
    public static int ZONE = 6;
}
