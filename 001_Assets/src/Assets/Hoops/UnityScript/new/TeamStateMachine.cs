/*
 * Drives one team's behaviour through a current TeamState. The constructor records each court
 * player's controller and enters PreGame. changeState runs the old state's exit and then the new
 * state's enter. update and choosePlay forward to the current state, and release drops every
 * reference.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class TeamStateMachine
{
	private TeamState m_state;
	private Team m_team;
	private UnityScript.Lang.Array m_players;

	public TeamStateMachine(Team p_model)
	{ 
		m_team = p_model;
		m_players = new UnityScript.Lang.Array();
		int v_numPlayers;
		v_numPlayers = 0;
		
		foreach (Player v_courtPlayer in p_model.courtPlayers)
		{
			Player v_player = v_courtPlayer;
			PlayerStateMachine v_controller;
			v_controller = v_player.controller;
			// The UnityScript Array grows as indices are assigned, so the players are stored in
			// court order from 0.
			m_players[v_numPlayers++] = v_controller;
		}
		changeState(PreGame.instance());
	}

	public virtual void release()
	{
		m_state = null;
		m_team = null;
		for (int i = 0; i < m_players.length; i++)
		{
			m_players[i] = null;
		}
		m_players.length = 0;
		m_players = null;
	}

	public virtual void update(double p_alpha)
	{
		// Requires a current state, and execute may call changeState on this machine while it
		// runs.
		m_state.execute(this, p_alpha);
	}

	public virtual void changeState(TeamState p_state)
	{
		// A null state is allowed. Neither exit nor enter runs for it.
		if (!(null == m_state))
		{
			m_state.exit(this);
		}
		// m_state is set before enter, so a changeState made inside enter first exits this new
		// state and then replaces it.
		m_state = p_state;
		if (!(null == m_state))
		{
			m_state.enter(this);
		}
	}

	public virtual void  choosePlay()
	{
		m_state.choosePlay(this);
	}

	public virtual TeamState state {get { return m_state; }}

	public virtual Team team {get { return m_team; }}
}
