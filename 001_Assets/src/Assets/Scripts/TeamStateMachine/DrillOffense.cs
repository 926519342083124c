/*
 * Training offense state. Entering starts the Drill-Offense play and marks the team as on offense.
 * Every second decision point, execute moves the players to a newly staged phase of that play, and
 * exit refills the match time bar.
 */
using System;

[System.Serializable]
public class DrillOffense : TeamState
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
		Team team = p_stateMachine.team;
		choosePlay ( p_stateMachine );
		team.canTakeRebound = false;
		team.wasOnOffense = true;
		team.match.clearActionBoosts ();
		team.wasOnClear = false;
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
		int decisionCount = 0;
		Team team = null;
		team = p_stateMachine.team;
		decisionCount = team.decisionPointCount;
		// Fires once the count reaches 2 or any later nonzero even value; resetting it to 0
		// afterwards makes it fire every two decision points.
		if ( decisionCount % 2 == 0 && decisionCount != 0 )
		{
			PlayController playController = null;
			playController = team.playController;
			// While the current play is Drill-Offense, chooseNextOffensivePhase stages a random
			// start phase. Only positions change, and modifiers and controller states are left as
			// they were.
			playController.chooseNextOffensivePhase ( "Drill-Offense" );
			playController.enterOffensivePhasePositions ();
			team.resetDecisionPointCount ();
		}
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{
		p_stateMachine.team.match.timeBar.fill ();
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new DrillOffense ();
		return s_instance;
	}
	public static void releaseInstance ()
	{
		if ( null != s_instance ) s_instance = null;
	}
	public virtual void choosePlay ( TeamStateMachine p_stateMachine ) 
	{
		Team team = p_stateMachine.team;
		PlayController playController = team.playController;
		string playName = null;
		Player curPlayer = null;
		playName = "Drill-Offense";
		playController.chooseNextOffensivePhase ( playName );
		playController.enter ( playName );
		foreach ( object tempObject in team.courtPlayers )
		{
			curPlayer = tempObject as Player;
			if ( curPlayer.homeLocation.equals ( curPlayer.steeringTarget ) )
				curPlayer.steeringTarget = curPlayer.homeLocation;
		}
		p_stateMachine.team.updateStats ( true );
	}
}
