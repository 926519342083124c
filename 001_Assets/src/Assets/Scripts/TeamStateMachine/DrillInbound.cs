/*
 * Training state that restarts a drill possession. It enters the Drill-Inbound play, picks the
 * receiver by chance, calls trainingInbound on that player and clears the team's cleared-ball
 * flag. execute and exit do nothing.
 */
using System;

[System.Serializable]
public class DrillInbound : TeamState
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
		// convenience access
		DrillInbound self = this;
		
		// choose a play based on the training set up
		choosePlay ( p_stateMachine );

		// choose a random player and throw the ball to them
		int selectedPlayerIndex = 0;
		// The returned PlayerPositions value is used directly as an index into courtPlayers.
		selectedPlayerIndex = self.chooseInbounder ();
		Player selectedPlayer = p_stateMachine.team.courtPlayers[selectedPlayerIndex];
		selectedPlayer.trainingInbound ();
		
		// reset the cleared the ball var
		p_stateMachine.team.wasOnClear = false;
	}
	private int chooseInbounder ()
	{
		int playerIndex = PlayerPositions.CENTER;
		// Random.value lies in 0 to 1 inclusive, so this gives 0 or 1, and 2 only when the value
		// is exactly 1. A 0 picks the small forward, and both 1 and 2 pick the shooting guard.
		int randomNumber = UnityEngine.Mathf.FloorToInt ( UnityEngine.Random.value * 2f );
		switch ( randomNumber )
		{
			case 0:
				playerIndex = PlayerPositions.SMALL_FORWARD;
				break;
			case 1:
				playerIndex = PlayerPositions.SHOOTING_GUARD;
				break;
			default:
				playerIndex = PlayerPositions.SHOOTING_GUARD;
				break;
		}
		return playerIndex;
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new DrillInbound ();
		return s_instance;
	}
	public static void releaseInstance ()
	{
		if ( null != s_instance ) s_instance = null;
	}
	public virtual void choosePlay ( TeamStateMachine p_stateMachine )
	{
		p_stateMachine.team.playController.enter ( "Drill-Inbound" );
	}
}
