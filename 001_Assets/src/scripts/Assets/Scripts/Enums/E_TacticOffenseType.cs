/*
 * Integer codes for the standard offense tactic (1) and the low-press defense (4).
 */
using System;

public class E_TacticOffenseType
{
	public const int E_TACTIC_OFFENSE_STANDARD = 1;
}

public class E_TacticDefenseType
{
	public const int E_TACTIC_DEFENSE_LOW_PRESS = 4;
}
