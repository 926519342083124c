/*
 * Operation events numbered from 1, BUYENERGY 1 to ONEFREEDIAMOND 4.
 */
using System;


[System.Serializable]
public enum OperationEventType 
{
	BUYENERGY = 1,
	HIREPLAYER,
	ONEFREEGOLD,
	ONEFREEDIAMOND
}
