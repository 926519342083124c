/*
 * League states valued 1 to 4; a default 0 has no name.
 */
using System;


[System.Serializable]
public enum LeagueStatus 
{
	Lock = 1,
	Ready = 2,
	Waiting = 3,
	Handing = 4
}
