/*
 * Training state in which the offense must take the ball back past the three-point line. Entering
 * starts the Drill-Offense play. execute switches to DrillOffense once GameSettings.isThreePointer
 * accepts the ball's location, and exit refills the match time bar.
 */
using System;

[System.Serializable]
public class DrillClearBall : TeamState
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
		// The feedback shows only when wasOnClear is false, which DrillOffense and DrillInbound
		// set on entry; it is set to true below.
		if ( !team.wasOnClear )
		{
			// show clear message
			bool isHuman = team.isHuman;
			team.match.spawnActionFeedback ( team.match.ball.owner,
				Localization.TXT_FEEDBACK_CLEARBALL,
				isHuman );
		}
		team.canTakeRebound = false;
		team.wasOnOffense = true;
		team.wasOnClear = true;
		team.match.clearActionBoosts ();
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
		if ( ballCleared ( p_stateMachine ) )
		{
            // training, go straight into offense
            p_stateMachine.changeState ( DrillOffense.instance () );
		}
	}
	public virtual bool ballCleared ( TeamStateMachine p_stateMachine )
	{
		return GameSettings.instance ().isThreePointer ( p_stateMachine.team.match.ball.location, true );
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{
		p_stateMachine.team.match.timeBar.fill ();
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new DrillClearBall ();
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
		// Staging comes before enter because enter reads the staged phase for offense-state plays.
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
