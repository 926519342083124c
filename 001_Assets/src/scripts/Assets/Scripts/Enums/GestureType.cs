/*
 * Gesture kinds; None = 0 is the default, Swipe = 1 onward.
 */
using System;

[System.Serializable]
public enum GestureType
{
	None = 0,
	Swipe,
	Tap,
	Pinch,
	Zoom
}
