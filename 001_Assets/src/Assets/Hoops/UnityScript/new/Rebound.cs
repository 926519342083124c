/*
 * The team's rebound state. On entry it sends its closest players toward the rebound. Each tick it
 * may start a race for a loose ball and pull defenders back when the team was attacking. Once the
 * ball is owned, it moves the team to Offense or Defense depending on the owner's team.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class Rebound : TeamState
{
	/// <summary>
	/// Latches once a race has been started, so the loose-ball checks stop. It is reset in enter
	/// and stored on the shared instance.
	/// </summary>
	bool m_race;
	[NonSerialized()]
	static TeamState s_instance;

	public Rebound()
	{
	}

	static Rebound()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		v_team.sendClosestPlayersToRebound();
		v_team.canRollForRebound = true;
		m_race = false;
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		if (!m_race)
		{
			Ball v_ball;
			v_ball = v_team.match.ball;
			if (v_ball.isLoose())
			{
				// A loose ball with no assigned rebounder starts a race between the closest
				// players.
				if (null == (UnityEngine.Object)v_ball.reboundPlayer)
				{
					m_race = true;
					v_team.sendClosestPlayersToRace();
				}
				// The team that had just attacked sends defenders back whether or not a race
				// started.
				if (v_team.wasOnOffense)
				{
					v_team.sendBackDefenders();
				}
			}
			else if (v_ball.rebounderChosen && v_team.wasOnOffense)
			{
				v_team.sendBackDefenders();
			}
		}
		// Both teams normally sit in this state, and each one switches on its own tick once
		// someone holds the ball.
		if (v_team.match.ball.isOwned())
		{
			if ((UnityEngine.Object)v_team.match.ball.owner.team == (UnityEngine.Object)v_team)
			{
                // In training, when the home team wins the ball, the teams are swapped before it
                // enters Offense.
                if(v_team.match.isTraining() && v_team.isHomeTeam())
                {
                    v_team.match.swapTeams();
                }
				p_stateMachine.changeState(Offense.instance());
			}
			else
			{
				p_stateMachine.changeState(Defense.instance());
			}
		}
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new Rebound();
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
	}
}
