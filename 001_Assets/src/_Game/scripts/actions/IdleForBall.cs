/*
 * Keeps a player idle and turned toward their look-at target, then after a countdown gives them
 * the ball and moves them into DribbleIdleToBasket. enter resets the countdown to 8 and execute
 * subtracts each tick's p_alpha. With p_alpha 0.5, the value first drops below zero on the 17th
 * tick. Because instance() returns one shared object, m_interval is shared by every state machine
 * in this state, and each enter restarts it.
 */
using System;

[Serializable]
public class IdleForBall : ActionState
{
	private double m_interval;
	
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		player.startAnimation( AnimationNames.IDLE, null, true, false, true );
		player.steering.arriveOff();
		m_interval = 8;
	}
	
	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.lookAt( player.getProperty( "LOOK_AT_TARGET" ) as Vector2D, p_alpha );
		m_interval -= p_alpha;
		if( m_interval < 0 )
		{
			player.match.ball.owner = player;
			p_stateMachine.nextState = DribbleIdleToBasket.instance();
			p_stateMachine.changeToNextState();
		}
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
		    return (false);
		}
	}
	
	public static ActionState instance() 
	{
		if( s_instance == null )
			s_instance = new IdleForBall();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
}
