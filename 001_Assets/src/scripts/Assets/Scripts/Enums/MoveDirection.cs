/*
 * Horizontal move direction, LEFT 0, RIGHT 1, NONE 2.
 */
using System;

[System.Serializable]
public enum MoveDirection
{
	LEFT = 0,
	RIGHT = 1,
	NONE = 2
}
