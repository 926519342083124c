/*
 * Task stages for activities, like the achievement ones plus EXPIRED as 4.
 */
using System;


[System.Serializable]
public enum ActivityTaskStatus
{
	GOALS = 1,
	CAN_RECEIVE = 2,
	RECEIVED = 3,
	EXPIRED = 4
}
