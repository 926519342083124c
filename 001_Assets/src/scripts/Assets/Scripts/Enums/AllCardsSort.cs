/*
 * Card colour filters from ALL = 0 up to DIAMOND = 5.
 */
using System;

[System.Serializable]
public enum AllCardsSort
{
	ALL,
	GREEN,
	RED,
	PURPLE,
	ORANGE,
	DIAMOND
}
