/*
 * Knocks a player to the floor. enter starts the falling-back animation with a single finish
 * command, marks the player as on the ground and begins the fall, and execute advances the fall
 * each tick. When the animation finishes, the state switches straight to GetUpFromGround instead
 * of using nextState. Values that other messages store in nextState are left for later;
 * GetUpFromGround's FINISHED handler is the one that calls changeToNextState.
 */
using System;

[Serializable]
public class FallBack : ActionState
{
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		PriorityQueue queue = new PriorityQueue();
		queue.enqueue( new FinishedCommand( player.id ) );
		player.startAnimation( 
							AnimationNames.FALLING_BACK,
							queue,
							false,
							false,
							true );
		
		// isOnGround is true throughout the fall and the get-up. Each state's exit clears it, and
		// GetUpFromGround's enter sets it again.
		player.isOnGround = true;
		
		player.beginFall();
	}
	
	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.fall();
	}
	
	public virtual void exit( ActionStateMachine p_stateMachine )
	{
		// Height is zeroed both on FINISHED and on exit, so leaving early through another
		// transition also puts the player back at ground level.
		p_stateMachine.player.height = 0;
		p_stateMachine.player.isOnGround = false;
	}
	
	virtual public bool handleMessage( 
									GameMessage p_msg, 
		   							ActionStateMachine p_stateMachine )
	{
		bool result = true;

		int type = p_msg.type;
		if( type == AnimationMessage.FINISHED )
		{
			p_stateMachine.player.height = 0;
			// Uses changeState rather than changeToNextState because a fall always leads to
			// getting up, whatever nextState holds.
			p_stateMachine.changeState( GetUpFromGround.instance() );
			result= false;
		}	
		else if( type == AnimationMessage.PASS_BALL_STATE 
				|| type == AnimationMessage.BLOCK_BALL_STATE
				|| type == AnimationMessage.SHOOT_BALL_STATE
				|| type == AnimationMessage.STEAL
				|| type == AnimationMessage.STEAL_BALL_STATE
				|| type == AnimationMessage.DUNK_BALL_STATE
				|| type == AnimationMessage.ALLEY_OOP_STATE)
			result = false;
		
		else if( type == AnimationMessage.CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ChangePosition.instance();
			result= false;
		}
		
		else if( type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			result= false;
		}
		
		
		else if( type == AnimationMessage.RACE ) 
		{
			p_stateMachine.nextState = Race.instance();
			result= false;
		}

		else if( type == AnimationMessage.REBOUND_STATE )
		{
			p_stateMachine.nextState = ReboundAction.instance();
			result = false;
		}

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
			s_instance = new FallBack();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
}
