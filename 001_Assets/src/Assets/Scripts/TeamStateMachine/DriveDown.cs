/*
 * Offense state for bringing the ball up the court. Entering clears the team's fast-break,
 * give-and-go and pick flags, stages the start phase of the team's offensive play and runs the
 * Setup play. On each tick after ballIsOverHalfCourt reports true, every court player whose
 * readyForNextPlay is true is sent to the offensive play. exit clears the fast-break pass flag and
 * the give-and-go and pick phases.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class DriveDown : TeamState
{
	//=============================
	// members
	//=============================
	[System.NonSerialized]
	private static TeamState s_instance = null;

	//=============================
	// operations
	//=============================
	public virtual void enter ( TeamStateMachine p_stateMachine )
	{
		int count = 0;
        Team team = null;
		List<Player> players = null;
		int playerCount = 0;
		Player curPlayer = null;
		team = p_stateMachine.team;
        players = team.courtPlayers;
        playerCount = players.Count;
        
		// reset this flag on the team
		team.hasUsedSetupPhase = false;
		
		// reset pass flag on the team
		team.usedFastBreakPass = false;
		
		// reset shouldFastBreak flag on all players
		for ( count=0; count<playerCount; count++ )
		{
			curPlayer = players[count];
			curPlayer.shouldFastBreak = false;
			curPlayer.shouldGiveAndGo = false;
			curPlayer.shouldTakePick = false;
		}

        // enter the offense state machine
        team.wasOnOffense = true;
        // Staging the offensive play's start phase before entering Setup leaves m_nextPhase set
        // for later calls into the offensive play.
        choosePlay ( p_stateMachine );
		team.AIPasses = 0;
		team.match.clearActionBoosts ();
		team.resetHoldBall ();
		team.giveAndGoPhase = 0;
		team.pickPhase = 0;
		// phasesInOffense is zeroed after choosePlay, so the increment made when Setup's phase is
		// entered is not counted.
		team.phasesInOffense = 0;
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
        DriveDown self = this;
		self.advanceIdlePlayersToNextPlay ( p_stateMachine );
	}
	private void advanceIdlePlayersToNextPlay ( TeamStateMachine p_stateMachine )
	{
		DriveDown self = this;
		Team team = p_stateMachine.team;
		if ( self.ballIsOverHalfCourt ( p_stateMachine ) )
		{
			// advance idle players
			foreach ( Player player in team.courtPlayers )
			{
				// Players not yet ready stay where Setup put them and are checked again on the
				// next tick.
				if ( player.readyForNextPlay () )
				{
					team.advancePlayerToPlay ( player, team.offensivePlayName );
				}
			}
		}
	}
	/// <summary>
	/// For the home team, the ball counts as over when its x is at least half of COURT_WIDTH; for
	/// the away team, when it is below half.
	/// </summary>
	private bool ballIsOverHalfCourt ( TeamStateMachine p_stateMachine )
	{
		Team team = p_stateMachine.team;
		int side = (int)Sides.HOME;
		if ( team.isHomeTeam () )
		{
			// HOME team
			side = ( team.match.ball.location.x >= Court.COURT_WIDTH * 0.5f ) ? (int)Sides.HOME : (int)Sides.AWAY;
		}
		else
		{
			// AWAY team
			side = ( team.match.ball.location.x >= Court.COURT_WIDTH * 0.5f ) ? (int)Sides.AWAY : (int)Sides.HOME;
		}
		return ( side == (int)Sides.HOME );
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{
        // exit the offense state machine
        Team team = null;
		team = p_stateMachine.team;
		team.usedFastBreakPass = false;
		team.giveAndGoPhase = 0;
		team.pickPhase = 0;
	}
	public virtual void choosePlay ( TeamStateMachine p_stateMachine )
	{
		Team team = null;
		PlayController playController = null;
		team = p_stateMachine.team;
		playController = team.playController;
		playController.chooseNextOffensivePhase ( team.offensivePlayName, true );
		playController.enter ( "Setup" );
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new DriveDown ();
		return s_instance;
	}
	public static void releaseInstance ()
	{
		if ( null != s_instance ) s_instance = null;
	}
}
