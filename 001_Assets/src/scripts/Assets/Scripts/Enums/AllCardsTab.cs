/*
 * Position tabs PG = 0 to C = 4, then EQUIP = 5 and ALL = 6.
 */
using System;

[System.Serializable]
public enum AllCardsTab
{
	PG,
	SG,
	SF,
	PF,
	C,
	EQUIP,
	ALL
}
