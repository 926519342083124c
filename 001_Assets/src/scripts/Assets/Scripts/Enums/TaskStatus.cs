/*
 * Task progress with fixed values NotStarted 0 through NoStatus 4.
 */
using System;


[System.Serializable]
public enum TaskStatus
{
	NotStarted = 0,
	Ongoing = 1,
	Completed = 2,
	Received = 3,
	NoStatus = 4
}
