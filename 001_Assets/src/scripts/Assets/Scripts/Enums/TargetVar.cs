/*
 * Tweenable properties X = 0 through width = 6.
 */
using System;

[System.Serializable]
public enum TargetVar
{
	X,
	Y,
	alpha,
	scale,
	rotation,
	position,
	width
}
