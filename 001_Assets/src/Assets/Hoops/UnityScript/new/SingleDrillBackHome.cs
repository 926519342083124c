/*
 * A drill state that sends the team's only drill player back home and waits for the other team.
 * Once the opposing team reports drill offense, it hands over to SingleDrillDefense.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillBackHome : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillBackHome()
	{
	}

	static SingleDrillBackHome()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		// An empty court makes enter switch to Sideline straight away. The nested changeState
		// calls this state's empty exit and then Sideline.enter, so Sideline is the state left in
		// place.
		if (v_team.courtPlayers.Count == 0)
		{
			p_stateMachine.changeState(Sideline.instance());
		}
		else
		{
			Player v_player;
			// Only the first court player is driven in single drills.
			v_player = v_team.courtPlayers[0];
			v_player.controller.changeState("SingleTrainingBackHome");
		}
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		if (v_team.opposingTeam.onDrillOffense())
		{
			p_stateMachine.changeState(SingleDrillDefense.instance());
		}
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new SingleDrillBackHome();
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

	public virtual void choosePlay(TeamStateMachine p_stateMachine)
	{
	}
}
