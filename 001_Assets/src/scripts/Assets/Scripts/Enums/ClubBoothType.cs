/*
 * Unknown = 0 is the default; Public = 1, Private = 2.
 */
using System;

[System.Serializable]
public enum  ClubBoothType
{
	Unknown = 0,
	Public,
	Private
}
