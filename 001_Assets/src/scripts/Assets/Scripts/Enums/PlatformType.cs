/*
 * Three platform choices valued 0 to 2; the first is the default.
 */
using System;

[System.Serializable]
public enum PlatformType
{
	Mobage,
	GamePortal,
	LocalMock
}
