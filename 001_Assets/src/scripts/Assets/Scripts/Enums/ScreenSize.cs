/*
 * Screen width tiers valued 0 to 2, Size960 first.
 */
using System;

[System.Serializable]
public enum ScreenSize
{
	Size960,
	Size1024,
	Size2048
}
