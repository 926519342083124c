/*
 * Positions Unknown 0, then PG 1 to C 5; AllCardsTab values are one lower.
 */
using System;

[System.Serializable]
public enum PlayerPosition
{
	Unknown = 0,
	PG,
	SG,
	SF,
	PF,
	C
}
