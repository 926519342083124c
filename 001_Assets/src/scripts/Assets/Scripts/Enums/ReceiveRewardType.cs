/*
 * Source of a reward being claimed: ACHIEVEMENT, ACTIVEITY or VIP, numbered 1 to 3.
 */
using System;


[System.Serializable]
public enum ReceiveRewardType
{
	ACHIEVEMENT = 1,
	ACTIVEITY = 2,
	VIP = 3
}
