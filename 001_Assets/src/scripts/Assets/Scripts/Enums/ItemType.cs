/*
 * Item kinds, Unknown = 0 then Speaker 1 to Boost 4.
 */
using System;

[System.Serializable]
public enum ItemType
{
	Unknown = 0,
	 Speaker = 1,
	 PlayerCard = 2,
	 GearCard = 3,
	 Boost = 4
}
