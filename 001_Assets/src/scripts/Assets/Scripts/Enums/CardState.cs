/*
 * Card locations, Unknown = 0 through UnUsable = 7, all values fixed.
 */
using System;

[System.Serializable]
public enum CardState
{
	Unknown = 0,
	Lineup = 1,
	Deck = 2,
	Storage = 3,
	LineupPlusDeck = 4,
	DeckPlusStorage = 5,
	ENCYCLOPEDIA = 6,
	UnUsable = 7
}
