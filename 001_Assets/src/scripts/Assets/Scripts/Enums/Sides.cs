/*
 * The two sides of a match, HOME (0) and AWAY (1).
 */
using System;


[System.Serializable]
public enum Sides
{
	HOME,
	AWAY
}
