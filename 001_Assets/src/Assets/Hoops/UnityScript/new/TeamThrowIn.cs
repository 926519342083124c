/*
 * The team's throw-in state. On entry it stops the clock, clears boosts and enters the "Throwin"
 * play. Depending on the throw-in's half and home/away status, it either moves each player's home
 * to the nearer mirror of itself and advances the non-throw-in players, or enters the next play
 * phase and places the point guard by the ball. An instant throw-in then teleports the ball and
 * players. Exit restarts the clock.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class TeamThrowIn : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public TeamThrowIn()
	{
	}

	static TeamThrowIn()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		bool v_trailing;
		// v_trailing is always true, so the test below reduces to comparing isHomeTeam with true.
		v_trailing = true;
		TeamThrowIn self_;
		self_ = this;
		Team v_team;
		Match v_match;
		v_team = p_stateMachine.team;
		v_match = v_team.match;
		v_match.gameClock.stop();
		v_match.clearActionBoosts();
		v_team.playController.enter("Throwin");
		// The mirror branch is taken for the home team when the throw-in x is past half the court
		// width, and for the away team when it is short of half. At exactly half width both teams
		// take the else branch.
		if ((!(v_match.ball.throwInLocation.x <= Court.COURT_WIDTH * 0.5f) && (v_team.isHomeTeam() == v_trailing)) || (!(v_match.ball.throwInLocation.x >= Court.COURT_WIDTH * 0.5f) && !v_team.isHomeTeam()))
		{
			self_.getClosestPositions(p_stateMachine);
			self_.advancePlayersToNextPlayPositions(p_stateMachine);
		}
		else
		{
			v_team.playController.enterNextPhase();
			self_.getClosestPositionForGuards(p_stateMachine);
		}
		// An instant throw-in puts the ball on its spot and each court player on their home with a
		// matching steering target. The small forward is then moved onto the throw-in location.
		if (v_team.match.instantThrowin)
		{
			Ball v_ball;
			v_ball = v_match.ball;
			v_ball.location.copy(v_ball.throwInLocation);
			Player v_player;
			foreach (Player v_courtPlayer in v_team.courtPlayers)
			{
				v_player = v_courtPlayer;
				v_player.position2D.copy(v_player.homeLocation);
				v_player.steeringTarget = v_player.homeLocation;
			}
			(v_team.courtPlayers[PlayerPositions.SMALL_FORWARD] as Player).position2D.copy(v_ball.throwInLocation);
		}
	}

	private void advancePlayersToNextPlayPositions(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		foreach (object v_item in v_team.courtPlayers)
		{
			Player v_player;
			// Items that are not Player are converted through the Boo runtime before use.
			v_player = (Player) (v_item is Player ? v_item : RuntimeServices.Coerce(v_item, typeof(Player)));
			// The throw-in player keeps its spot, and everyone else moves to the offensive play's
			// position and steers there.
			if (!v_player.isThrowinPlayer())
			{
				v_team.advancePlayerToPlayPosition(v_player, v_team.offensivePlayName);
				v_player.steeringTarget = v_player.homeLocation;
			}
		}
	}

	private void getClosestPositionForGuards(TeamStateMachine p_stateMachine)
	{
		Team v_team;
		Ball v_ball;
		Player v_playerA;
		v_team = p_stateMachine.team;
		v_ball = v_team.match.ball;
		// Only the point guard is placed. The other players keep the positions set by the next
		// phase.
		v_playerA = v_team.courtPlayers[PlayerPositions.POINT_GUARD];
		v_playerA.homeLocation = v_ball.throwInLocation;
		// A throw-in within 1 of a side line has the guard's home moved 10 inward. For example, y
		// 0 becomes 10 and y COURT_HEIGHT becomes COURT_HEIGHT - 10.
		if (!(v_playerA.homeLocation.y >= 1))
		{
			v_playerA.homeLocation.y = v_playerA.homeLocation.y + 10;
		}
		else if (!(v_playerA.homeLocation.y <= Court.COURT_HEIGHT - 1))
		{
			v_playerA.homeLocation.y = v_playerA.homeLocation.y - 10;
		}
		if (!(v_playerA.homeLocation.x >= 1))
		{
			v_playerA.homeLocation.x = v_playerA.homeLocation.x + 10;
		}
		else if (!(v_playerA.homeLocation.x <= Court.COURT_WIDTH - 1))
		{
			v_playerA.homeLocation.x = v_playerA.homeLocation.x - 10;
		}
		v_playerA.steeringTarget = v_playerA.homeLocation;
	}

	private void getClosestPositions(TeamStateMachine p_stateMachine)
	{
		TeamThrowIn self_;
		self_ = this;
		Player v_player;
		foreach (object v_item in p_stateMachine.team.courtPlayers)
		{
			v_player = (Player) (v_item is Player ? v_item : RuntimeServices.Coerce(v_item, typeof(Player)));
			// The x mirror runs first, so the horizontal test below sees the y value that
			// mirrorPlayerHome may already have flipped.
			if (self_.shouldUseMirrorLocation(v_player))
			{
				self_.mirrorPlayerHome(v_player);
			}
			if (self_.shouldUseHorizontalMirror(v_player))
			{
				self_.horizontallyMirrorPlayerHome(v_player);
			}
			v_player.steeringTarget = v_player.homeLocation;
		}
	}

	/// <summary>
	/// Reflects y through 50. For example, 10 becomes 40.
	/// </summary>
	private void horizontallyMirrorPlayerHome(Player p_player)
	{
		p_player.homeLocation.y = 50 - p_player.homeLocation.y;
	}

	/// <summary>
	/// True when reflecting y through 50 brings the home closer to the throw-in. For throw-in y 45
	/// and home y 10, the mirrored distance is 5 against 35, so this returns true.
	/// </summary>
	private bool shouldUseHorizontalMirror(Player p_player)
	{
		Match v_match;
		int v_mirroredDistance;
		int v_closerDistance;
		v_match = p_player.match;
		// Distances are truncated to int and compared with strict <, so ties and sub-unit gains
		// keep the original home.
		v_mirroredDistance = ((int)(Mathf.Abs(v_match.ball.throwInLocation.y - (50 - p_player.homeLocation.y))));
		v_closerDistance = ((int)(Mathf.Abs(v_match.ball.throwInLocation.y - p_player.homeLocation.y)));
		return (v_mirroredDistance < v_closerDistance);
	}

	/// <summary>
	/// Compares the throw-in x with the home reflected as 94 - x. For throw-in x 80 and home x 20,
	/// the mirrored distance is 6 against 60, so this returns true.
	/// </summary>
	public virtual bool shouldUseMirrorLocation(Player p_player)
	{
		Match v_match;
		int v_mirroredDistance;
		int v_closerDistance;
		v_match = p_player.match;
		v_mirroredDistance = ((int)(Mathf.Abs(v_match.ball.throwInLocation.x - (94 - p_player.homeLocation.x))));
		v_closerDistance = ((int)(Mathf.Abs(v_match.ball.throwInLocation.x - p_player.homeLocation.x)));
		return (v_mirroredDistance < v_closerDistance);
	}

	/// <summary>
	/// Moves the home by half of Court.COURT_WIDTH toward the other half and flips y against
	/// Court.COURT_HEIGHT. This is not the 94 - x reflection that shouldUseMirrorLocation measures.
	/// </summary>
	public virtual void mirrorPlayerHome(Player p_player)
	{
		if (p_player.homeLocation.x <= Court.COURT_WIDTH * 0.5f)
		{
			p_player.homeLocation.x = p_player.homeLocation.x + Court.COURT_WIDTH * 0.5f;
		}
		else
		{
			p_player.homeLocation.x = p_player.homeLocation.x - Court.COURT_WIDTH * 0.5f;
		}
		p_player.homeLocation.y = Court.COURT_HEIGHT - p_player.homeLocation.y;
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
	}

	/// <summary>
	/// Restarts the clock that enter stopped, and clears instantThrowin so a later throw-in is
	/// instant only when the flag is set again.
	/// </summary>
	public virtual void exit(TeamStateMachine p_stateMachine)
	{
		Match v_match;
		v_match = p_stateMachine.team.match;
		v_match.gameClock.start();
		v_match.instantThrowin = false;
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new TeamThrowIn();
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
