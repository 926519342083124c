/*
 * Reward screen entries; UNDEFINED = 0, LEVEL_UP 1, CARD_PRIZE 2.
 */
using System;


[System.Serializable]
public enum RewardScreenEntryType
{
	UNDEFINED = 0,
	LEVEL_UP,
	CARD_PRIZE
}
