/*
 * Two name sets share values 1 to 4, so each of those values has two names.
 */
using System;


[System.Serializable]
public enum ActivityTaskType
{
	DailyActivity = 1,
	WeekendActivity = 2,
	TimeActivity = 3,
	ChannelActivity = 4,
	EVERYDAT_LOGIN = 1,
	PLACEMENT = 2,
	OPPONENT = 3,
	GIFT_CODE = 4
}
