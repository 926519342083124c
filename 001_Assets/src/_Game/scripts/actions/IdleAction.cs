/*
 * Idle state that keeps the player turned toward their LOOK_AT_TARGET property and, on every tick,
 * tells the state machine it has finished. The animation chosen on enter depends on whether the
 * player holds the ball, and no command queue is attached. The state can be interrupted, and
 * handleMessage returns false only for PASS_BALL_STATE.
 */
using System;

[Serializable]
public class IdleAction : ActionState
{
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		if( player.hasBall() )
			player.startAnimation( AnimationNames.IDLE_WITH_BALL, null, true, true, true );
		else
			player.startAnimation( AnimationNames.IDLE, null, true, false, true );
	}
	
	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.lookAt( player.getProperty( "LOOK_AT_TARGET" ) as Vector2D, p_alpha );
		p_stateMachine.finished();
	}
	
	public virtual void exit( ActionStateMachine p_stateMachine )
	{
	}
	
	virtual public bool handleMessage( 
									GameMessage p_msg, 
		   							ActionStateMachine p_stateMachine )
	{
		bool result = true;

		int type = p_msg.type;
		if( type == AnimationMessage.PASS_BALL_STATE )
			result = false;

		return (result);
	}

	virtual public object isInteruptable
	{
		get
		{
		    return (true);
		}
	}
	
	public static ActionState instance() 
	{
		if( s_instance == null )
			s_instance = new IdleAction();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
}
