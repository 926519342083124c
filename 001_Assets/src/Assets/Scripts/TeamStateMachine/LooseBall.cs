/*
 * Team state for a loose ball. Every court player goes idle and the closest are sent to race for
 * it, and that race is repeated each tick until someone owns the ball. At that point the team
 * switches to Defense.
 */
using System;

[System.Serializable]
public class LooseBall : TeamState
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
		// send players to idle states
        Team team = p_stateMachine.team;
        
        foreach ( Player p in team.courtPlayers )
        {
        	p.changeToIdle ();
        }
        p_stateMachine.team.sendClosestPlayersToRace ();
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
        Match match = null;
        Team team = null;
        team = p_stateMachine.team;
        team.sendClosestPlayersToRace ();
        match = p_stateMachine.team.match;
		if ( match.ball.isOwned () )
		{
			// The switch happens whichever team gains the ball, since only isOwned is checked.
			p_stateMachine.changeState ( Defense.instance () );
		}
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new LooseBall ();
		return s_instance;
	}
	public static void releaseInstance ()
	{
		if ( null != s_instance ) s_instance = null;
	}
	public virtual void choosePlay ( TeamStateMachine p_stateMachine )
	{
	}
}
