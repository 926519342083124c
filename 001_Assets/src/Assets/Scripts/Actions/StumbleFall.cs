/*
 * Plays a stumble to the ground and then hands over to GetUpFromGround. The fall animation ends
 * with a queued finish command, and while it plays the player is flagged as on the ground and
 * fall() runs each tick. Messages naming another state are stored in nextState rather than acted
 * on.
 */
using System;
using UnityEngine;

[Serializable]
public class StumbleFall : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		var preFinishedCommand = new PriorityQueue();
		preFinishedCommand.enqueue( new FinishedCommand( player.id ) );
		player.startAnimation( AnimationNames.STUMBLE_FALL, preFinishedCommand, false, false, true );
		// isOnGround is set before beginFall and cleared again in exit.
		player.isOnGround = true;
		player.beginFall();
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		player.fall();
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		// Height is zeroed here and on FINISHED, so the player ends at floor level however the
		// state is left.
		player.height = (double)0;
		player.isOnGround = false;
	}

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		var handled = true;
		var type = p_msg.type;
		if ( type == AnimationMessage.FINISHED )
		{
			// FINISHED resets height before the switch, so GetUpFromGround starts from floor
			// level.
			p_stateMachine.player.height = (double)0;
			p_stateMachine.changeState( GetUpFromGround.instance() );
			handled = false;
		}
		else if ( type == AnimationMessage.PASS_BALL_STATE || type == AnimationMessage.BLOCK_BALL_STATE || type == AnimationMessage.SHOOT_BALL_STATE || type == AnimationMessage.STEAL || type == AnimationMessage.STEAL_BALL_STATE || type == AnimationMessage.DUNK_BALL_STATE || type == AnimationMessage.ALLEY_OOP_STATE )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.CHANGE_POSITION )
		{
			p_stateMachine.nextState = ChangePosition.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION )
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.RACE )
		{
			p_stateMachine.nextState = Race.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.REBOUND_STATE )
		{  
			p_stateMachine.nextState = ReboundAction.instance();
			handled = false;
		} 
		else
		{
			return handled;
		}
		return handled;
	}

	/// <summary>
	/// Not interruptible while falling.
	/// </summary>
	public virtual object isInteruptable { get { return false; } }

	public static ActionState instance ()
	{
		if ( null == s_instance )
		{
			s_instance = new StumbleFall();
		}
		return s_instance;
	}

	public static void releaseInstance ()
	{
		if ( null != s_instance )
		{
			s_instance = null;
		}
	}
}
