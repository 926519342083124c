/// <summary>
/// Holds the string keys passed to a player's getProperty and setProperty to store and read
/// computed values such as potentials.
/// </summary>
[System.Serializable]
public class PlayerProperties {
    public PlayerProperties() {
    }
    /// <summary>
    /// ProbabilityCalculator reads this key back as a string and parses it as a double, so whatever
    /// writes it must store a numeric string.
    /// </summary>
    [System.NonSerialized]
    public static string DRIVE_POTENTIAL = "drivePotential";
    [System.NonSerialized]
    public static string PASS_POTENTIAL = "passPotential";
    [System.NonSerialized]
    public static string DUNK_POTENTIAL = "dunkPotential";
    [System.NonSerialized]
    public static string SHOT_POTENTIAL = "shotPotential";
    [System.NonSerialized]
    public static string BLOCK_POTENTIAL = "blockPotential";
    [System.NonSerialized]
    public static string STEAL_POTENTIAL = "stealPotential";
    [System.NonSerialized]
    public static string DEFEND_POTENTIAL = "defendPotential";
    [System.NonSerialized]
    public static string DRIVE_INTERSECTION = "driveIntersection";
    [System.NonSerialized]
    public static string DRIVE_VALUE = "driveValue";
    [System.NonSerialized]
    public static string SHOT_VALUE = "shotValue";
    [System.NonSerialized]
    public static string PASS_VALUE = "passValue";
    [System.NonSerialized]
    public static string DRIVE_COVERAGE_POINTS = "driveCoveragePoints";
    /// <summary>
    /// These three keys equal their constant names in upper case, unlike the camelCase keys around
    /// them.
    /// </summary>
    [System.NonSerialized]
    public static string DRIVE_OPEN = "DRIVE_OPEN";
    [System.NonSerialized]
    public static string TARGET_POSITION = "TARGET_POSITION";
    [System.NonSerialized]
    public static string LOOK_AT_TARGET = "LOOK_AT_TARGET";
    [System.NonSerialized]
    public static string TARGET_VALUE = "targetValue";
}
