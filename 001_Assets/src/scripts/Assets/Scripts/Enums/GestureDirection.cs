/*
 * Eight compass names listed counterclockwise from E, valued 0 to 7.
 */
using System;

[System.Serializable]
public enum GestureDirection
{
	E,
	NE,
	N,
	NW,
	W,
	SW,
	S,
	SE
}
