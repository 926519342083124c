/*
 * Stages of an achievement task: goal pending, reward claimable, reward received.
 */
using System;


[System.Serializable]
public enum AchievementTaskStatus
{
	GOALS = 1,
	CAN_RECEIVE = 2,
	RECEIVED = 3
}
