/// <summary>
/// Seven skill indices, 0 to 6, ordered like ActionRequirement's skill names.
/// </summary>
public enum GearLib
{
	SHOOT = 0,
	DUNK = 1,
	DEFENSE = 2,
	REBOUND = 3,
	PASS = 4,
	VISION = 5,
	SPEED = 6
}
