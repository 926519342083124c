/*
 * Lower and upper case names share values 1 to 4; SKILLITEM = 5 has one name.
 */
using System;

[System.Serializable]
public enum CardType
{
	Unknown = 0,
	Management = 1,
	SkillBoost = 2,
	Gear = 3,
	Player = 4,
	MANAGEMENT = 1,
	SKILLBOOST = 2,
	GEAR = 3,
	PLAYER = 4,
	SKILLITEM = 5
}
