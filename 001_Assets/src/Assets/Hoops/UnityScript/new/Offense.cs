/*
 * The team's offense state, kept as one lazily created instance that every state machine shares.
 * On entry it flips a coin for play mirroring, picks and enters the offensive play, and resets
 * rebound and possession flags. When leaving, it refills the match time bar and clears every court
 * player's pick, give-and-go, kickout and fast-break intentions, together with the team's phase
 * counters.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class Offense : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;
	/// <summary>
	/// True only from enter until the first choosePlay finishes. This lets the play controller tell
	/// the opening choice of a possession from later calls made through
	/// TeamStateMachine.choosePlay. Because the instance is shared, the flag is too.
	/// </summary>
	bool m_enteringState;

	public Offense()
	{
	}

		
	static Offense()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		v_team = default(Team);
		v_team = p_stateMachine.team;
		// Must be set before choosePlay runs, or chooseNextOffensivePhase would receive false on
		// entry.
		m_enteringState = true;
		// Random.value is in [0,1], so mirroring is picked about half the time for each
		// possession.
		p_stateMachine.team.phaseController.setMirror((UnityEngine.Random.value < 0.5f));
		choosePlay(p_stateMachine);
		v_team.canTakeRebound = false;
		v_team.wasOnOffense = true;
		v_team.match.clearActionBoosts();
		v_team.resetHoldBall();
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		int v_decisionPointCount;
		Team v_match;
		v_decisionPointCount = default(int);
		v_match = null;
		v_match = p_stateMachine.team;
		v_decisionPointCount = v_match.decisionPointCount;
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		Player v_player;
		int v_numCourtPlayers;
		v_team = null;
		v_player = null;
		v_numCourtPlayers = default(int);
		System.Collections.Generic.List<Player> v_courtPlayers;
		int v_i;
		v_team = p_stateMachine.team;
		v_courtPlayers = v_team.courtPlayers;
		v_numCourtPlayers = v_courtPlayers.Count;
		// Runs on every exit from offense, whatever state comes next.
		v_team.match.timeBar.fill();
		v_i = 0;
		while (v_i < v_numCourtPlayers)
		{
			v_player = v_courtPlayers[v_i];
			v_player.shouldFastBreak = false;
			v_player.shouldGiveAndGo = false;
			v_player.shouldTakePick = false;
			v_player.willKickout = false;
			v_player.willPick = false;
			v_player.willGiveAndGo = false;
			v_team.giveAndGoPhase = 0;
			v_team.pickPhase = 0;
			v_team.defensiveSkillsThisPossession = 0;
			v_i++;
		}
	}

	public virtual void choosePlay(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		PlayController v_playController;
		string v_offensivePlayName;
		v_team = p_stateMachine.team;
		v_playController = v_team.playController;
		v_offensivePlayName = p_stateMachine.team.offensivePlayName;
		// In the setup phase no next phase is chosen, and the named play is entered as it stands.
		if (!v_team.setupPhase)
		{
			v_playController.chooseNextOffensivePhase(v_offensivePlayName, m_enteringState);
		}
		v_playController.enter(v_offensivePlayName);
		foreach (Player v_player in v_team.courtPlayers)
		{
			if (v_player.homeLocation.equals(v_player.steeringTarget))
			{
				v_player.steeringTarget = v_player.homeLocation;
			}
		}
		// Cleared so later choosePlay calls in the same possession report a non-entry choice.
		m_enteringState = false;
		p_stateMachine.team.updateStats(true);
	}

	/// <summary>
	/// Lazily created on first use. After releaseInstance the next call builds a fresh object,
	/// which also resets m_enteringState.
	/// </summary>
	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new Offense();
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
