/*
 * Deck sort orders, Strongest = 0 through Evolvable = 3.
 */
using System;

[System.Serializable]
public enum DeckSortType 
{
	Strongest,
	Weakest,
	Newest,
	Evolvable
}
