/*
 * Team state that puts every player in the team's allPlayers into the Move controller state on
 * entry; its other operations do nothing, and instance() hands out one shared instance.
 */
using System;

[System.Serializable]
public class Home : TeamState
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
		Player curPlayer = null;
		foreach ( object tempObject in p_stateMachine.team.allPlayers )
		{
			curPlayer = tempObject as Player;
			curPlayer.controller.changeState ( "Move" );
		}
	}
	public virtual void execute ( TeamStateMachine p_stateMachine, double p_alpha )
	{
	}
	public virtual void exit ( TeamStateMachine p_stateMachine )
	{
	}
	public virtual void choosePlay ( TeamStateMachine p_stateMachine )
	{
	}
	public static TeamState instance ()
	{
		if ( null == s_instance ) s_instance = new Home ();
		return s_instance;
	}
	public static void releaseInstance ()
	{
		if ( null != s_instance ) s_instance = null;
	}
}
