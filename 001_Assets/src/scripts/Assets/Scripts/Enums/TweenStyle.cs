/*
 * Easing curves Standard = 0 through BounceOut = 12.
 */
using System;

[System.Serializable]
public enum TweenStyle
{
	Standard,
	QuadIn,
	QuadOut,
	QuadInReverse,
	QuadOutReverse,
	QuadInOut,
	Bezier,
	CubicIn,
	CubicOut,
	QuartIn,
	QuartOut,
	Back,
	BounceOut
}
