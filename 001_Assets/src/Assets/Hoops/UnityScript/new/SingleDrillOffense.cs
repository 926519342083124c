/*
 * The drill offense state. Each tick it checks whether the first court player has finished the
 * drill action. If so, it marks the current drill circle as CIRCLE_PROGRESS and hands over to
 * SingleDrillDoAction.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillOffense : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillOffense()
	{
	}

	static SingleDrillOffense()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		Player courtPlayer;
		v_team = p_stateMachine.team;
		courtPlayer = v_team.courtPlayers[0] as Player;
		if (courtPlayer.isDoneDrillAction())
		{
			// The circle's state is updated before changeState, so SingleDrillDoAction and later
			// states see the progress mark.
			v_team.match.drillTracker.current.state = DrillCircle.CIRCLE_PROGRESS;
			p_stateMachine.changeState(SingleDrillDoAction.instance());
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
			s_instance = new SingleDrillOffense();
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
