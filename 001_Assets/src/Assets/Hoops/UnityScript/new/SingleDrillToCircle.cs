/*
 * The drill state where the first court player moves to the drill circle. Each tick it tests
 * atTarget(1), and on success it hands over to SingleDrillOffense. Inbound, ToCircle, Offense and
 * DoAction then loop back to Inbound.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillToCircle : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillToCircle()
	{
	}

	static SingleDrillToCircle()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		Player v_player;
		v_player = v_team.courtPlayers[0];
		// No timeout exists, so the state holds until the player reaches the target.
		if (v_player.atTarget(1))
		{
			p_stateMachine.changeState(SingleDrillOffense.instance());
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
			s_instance = new SingleDrillToCircle();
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
