/*
 * Skill boosts Shoot 1 to Speed 7, one above PlayerSkill, with Unknown = 0.
 */
using System;

[System.Serializable]
public enum SkillBoostType
{
	Unknown = 0,
	Shoot = 1,
	Dunk = 2,
	Defense = 3,
	Rebound = 4,
	Pass = 5,
	Awareness = 6,
	Speed = 7
}
