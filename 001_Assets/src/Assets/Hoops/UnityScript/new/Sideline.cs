/*
 * The team's sideline state. It switches mirroring off and moves every player, not only those on
 * court, to their side location. Each player's action is set to idle and the controller to "Move".
 * The state does nothing per tick or on exit.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class Sideline : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public Sideline()
	{
	}

	static Sideline()
	{
	}

	public virtual void  enter(TeamStateMachine p_stateMachine)
	{
		Player v_player;
		p_stateMachine.team.phaseController.setMirror(false);
		// Iterates allPlayers so that bench players are reset as well as the court players.
		foreach (Player v_player2 in p_stateMachine.team.allPlayers)
		{
			v_player = v_player2;
			v_player.homeLocation = v_player.sideLocation;
			v_player.actionController.changeState(IdleAction.instance());
			v_player.controller.changeState("Move");
		}
	}

	public virtual void  execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
	}

	public virtual void  exit(TeamStateMachine p_stateMachine)
	{
	}

	public virtual void  choosePlay(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new Sideline();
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
