/*
 * Three screen aspect choices with fixed values 0, 1 and 2.
 */
using System;

[System.Serializable]
public enum Aspect
{
	Aspect16_9 = 0,
	Aspect3_2 = 1,
	Aspect3_4 = 2
}
