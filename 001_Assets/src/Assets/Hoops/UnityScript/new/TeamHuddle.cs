/*
 * Gathers the team into a huddle. Five court players are placed on a circle of radius 5 around
 * huddlePosition and each is put into the "Huddle" controller state. The game clock is stopped and
 * action boosts are cleared.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class TeamHuddle : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public TeamHuddle()
	{
	}

	static TeamHuddle()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		Vector2D v_center;
		double v_radius;
		v_team = p_stateMachine.team;
		v_center = v_team.huddlePosition;
		v_radius = 5;
		Vector2D v_offsetLocation;
		v_offsetLocation = p_stateMachine.team.m_cache;
		
		// The loop fixes the count at five, so courtPlayers must hold at least five entries.
		for (int v_i = 0; v_i < 5; v_i++)
		{
			// The angle steps by 1.3089969 radians per player. For v_i 1 the offset is about
			// (1.29, 4.83) before the centre is added.
			v_offsetLocation.x = (float)(Mathf.Cos(v_i * 1.3089969f) * v_radius);
			v_offsetLocation.y = (float)(Mathf.Sin(v_i * 1.3089969f) * v_radius);
			v_offsetLocation.incrementBy(v_center);
			Player v_player = v_team.courtPlayers[v_i];
			v_player.homeLocation = v_offsetLocation; 
			v_player.controller.changeState("Huddle");
		}
		v_team.match.gameClock.stop();
		v_team.match.clearActionBoosts();
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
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
			s_instance = new TeamHuddle();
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
