using System;


[System.Serializable]
public enum ActivityTaskType
{
	DailyActivity = 1,
	WeekendActivity = 2,
	TimeActivity = 3,
	ChannelActivity = 4
}
