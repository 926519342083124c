using System;

[System.Serializable]
public enum CardType
{
	Unknown = 0,
	Management = 1,
	SkillBoost = 2,
	Gear = 3,
	Player = 4
}
