/// <summary>
/// Holds tuning constants for probability scaling: separate PvE and PvP coefficient sets, a PvE
/// base team level, player level and tier, plus threshold and default values.
/// </summary>
[System.Serializable]
public class ProbabilityValue {
    public ProbabilityValue() {
    }
    [System.NonSerialized]
    public static bool ENABLE = true;
    [System.NonSerialized]
    public static int PVE_BASE_TEAM_LEVEL = 40;
    [System.NonSerialized]
    public static int PVE_BASE_PLAYER_LEVEL = 15;
    [System.NonSerialized]
    public static int PVE_BASE_TIER = 3;
    /// <summary>
    /// PvP uses a team-level coefficient twice the PvE one, while the player-level, tier and rating
    /// coefficients match; all are mutable statics.
    /// </summary>
    [System.NonSerialized]
    public static float PVE_TEAM_LEVEL_COEF = 0.005f;
    [System.NonSerialized]
    public static float PVE_PLAYER_LEVEL_COEF = 0.0066667f;
    [System.NonSerialized]
    public static float PVE_TIER_COEF = 0.1f;
    [System.NonSerialized]
    public static float PVE_RATING_COEF = 0.0008f;
    [System.NonSerialized]
    public static float PVP_TEAM_LEVEL_COEF = 0.01f;
    [System.NonSerialized]
    public static float PVP_PLAYER_LEVEL_COEF = 0.0066667f;
    [System.NonSerialized]
    public static float PVP_TIER_COEF = 0.1f;
    [System.NonSerialized]
    public static float PVP_RATING_COEF = 0.0008f;
    [System.NonSerialized]
    public static float WATERSHED = 0.95f;
    [System.NonSerialized]
    public static float DEFAULT_FACTOR = 0.01f;
    [System.NonSerialized]
    public static float SHOWN_MIN_PROBABILITY = 0.01f;
}
