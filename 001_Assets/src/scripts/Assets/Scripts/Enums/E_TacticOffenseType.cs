using System;


// The team's tactic ids (BaseTeamVo.tacticOffenseId / tacticDefenseId), as User sets them by default.
public class E_TacticOffenseType
{
	public const int E_TACTIC_OFFENSE_STANDARD = 1;
}

public class E_TacticDefenseType
{
	public const int E_TACTIC_DEFENSE_LOW_PRESS = 4;
}
