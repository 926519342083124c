/*
 * Skills Shoot 0 to Speed 6; SkillBoostType uses the same names, each one higher.
 */
using System;

[System.Serializable]
public enum PlayerSkill
{
	Shoot = 0,
	Dunk = 1,
	Defense = 2,
	Rebound = 3,
	Pass = 4,
	Awareness = 5,
	Speed = 6
}
