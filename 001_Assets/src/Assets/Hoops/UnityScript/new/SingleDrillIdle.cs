/*
 * A drill state for resting between drill actions. On entry it clears the ball's owner and idles
 * the first court player. Each tick it re-issues the idle command once that player is idle without
 * the ball.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillIdle : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillIdle()
	{
	}

	static SingleDrillIdle()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		// Clearing the owner first means hasBall cannot keep the player out of the idle loop.
		v_team.match.ball.owner = (Player)null;
		Player v_player;
		// Unlike the other drill states, there is no empty-court check here, so at least one court
		// player is required.
		v_player = v_team.courtPlayers[0];
		v_player.singleTrainingIdle();
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		Player v_player;
		v_player = v_team.courtPlayers[0];
		if (v_player.isIdle() && !v_player.hasBall())
		{
			v_player.singleTrainingIdle();
		}
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
	}

	public virtual void choosePlay(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new SingleDrillIdle();
		}
		return s_instance;
	}

	public static void releaseInstance()
	{
		if (!(null == s_instance))
		{
			s_instance = null;
		}
	}
}
