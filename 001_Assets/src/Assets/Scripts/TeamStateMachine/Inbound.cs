/*
 * Team state for an inbound. Entering stops the game clock, clears action boosts and starts the
 * Inbound play, and exit restarts the clock, so the clock stays stopped for as long as the team
 * remains in this state.
 */
using System;

[System.Serializable]
public class Inbound : TeamState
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
        p_stateMachine.team.match.gameClock.stop ();
		p_stateMachine.team.match.clearActionBoosts ();
	        
        choosePlay ( p_stateMachine );
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{	
        p_stateMachine.team.match.gameClock.start ();
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new Inbound ();
		return s_instance;
	}
	public static void releaseInstance ()
	{
		if ( null != s_instance ) s_instance = null;
	}
	public virtual void choosePlay ( TeamStateMachine p_stateMachine ) 
	{
        p_stateMachine.team.playController.enter ( "Inbound" );
	}
}
