/*
 * Gear slots with Unknown = 0, then Head 1, Arm 2, Feet 3.
 */
using System;


[System.Serializable]
public enum GearType
{
	Unknown = 0,
	Head,
	Arm,
	Feet
}
