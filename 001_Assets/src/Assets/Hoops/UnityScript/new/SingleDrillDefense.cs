/*
 * A drill state for the defending side. With no court players it falls back to Sideline. Otherwise
 * it marks the team as able to rebound and not attacking, enters the "Drill-Defense" play, and
 * sets the first court player man-to-man on the opponent's first court player.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillDefense : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillDefense()
	{
	}
	static SingleDrillDefense()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		if (v_team.courtPlayers.Count == 0)
		{
			p_stateMachine.changeState(Sideline.instance());
		}
		else
		{
			// These flags are set before choosePlay so the play and the stats update see the team
			// as defending.
			v_team.canTakeRebound = true;
			v_team.wasOnOffense = false;
			choosePlay(p_stateMachine);
			Player v_player;
			v_player = v_team.courtPlayers[0];
			// The opposing team must have at least one court player, or this index fails.
			v_player.defenseTarget = v_team.opposingTeam.courtPlayers[0];
			v_player.actionController.changeState(ManToMan.instance());
		}
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new SingleDrillDefense();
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

	public virtual void  choosePlay(TeamStateMachine p_stateMachine)
	{
		string v_selectedPlay;
		v_selectedPlay = "Drill-Defense";
		Team v_team;
		Match v_match;
		v_team = null;
		v_match = null;
		v_team = p_stateMachine.team;
		v_match = v_team.match;
		
		// updateStats gets false here, whereas Offense.choosePlay passes true.
		v_team.playController.enter(v_selectedPlay);
		v_team.updateStats(false);
	}
}
