/*
 * A drill state that does nothing on entry. It watches the ball each tick and hands over to
 * SingleDrillInbound as soon as no player owns it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillDoAction : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillDoAction()
	{
	}

	static SingleDrillDoAction()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		// Polled every tick, so the switch happens on the first tick after the ball is released.
		if (null == v_team.match.ball.owner)
		{
			p_stateMachine.changeState(SingleDrillInbound.instance());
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
			s_instance = new SingleDrillDoAction();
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
