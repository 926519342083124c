/*
 * Maps tween names to TweenStyle values as ints; TweenTypes inherits both and adds easeInOut, the
 * same value as easeInOutQuad.
 */
using System;

[System.Serializable]
public class TweenMethod
{
	public const int linear = (int)TweenStyle.Standard;
	public const int easeInOutQuad = (int)TweenStyle.QuadInOut;
}

[System.Serializable]
public class TweenTypes : TweenMethod
{
	public const int easeInOut = (int)TweenStyle.QuadInOut;
}
