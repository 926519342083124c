/*
 * Brings the player down after a spin dunk. The post-dunk animation plays while gravity lowers the
 * height each tick. Once the height reaches zero, the machine moves to its nextState. Dunking
 * stays flagged from enter to exit.
 */
using System;
using UnityEngine;

[Serializable]
public class SpinDunkFall : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.startAnimation( AnimationNames.SPIN_DUNK_POST, default( PriorityQueue ), false, false , true );
		player.setIsDunking( true );
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		player.updateGravity( p_alpha );
		// Uses nextState, which SpinDunk set to IdleAction unless a CHANGE_POSITION or
		// MAN_TO_MAN_CHANGE_POSITION message replaced it.
		if ( player.height <= 0 )
		{
			p_stateMachine.changeToNextState();
		}
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.setIsDunking( false );
	}

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		var handled = true;
		var type = p_msg.type;
		// These messages return false. There is no FINISHED branch, so the end of the post
		// animation returns true, and leaving the state depends only on the height.
		if ( type == AnimationMessage.JUMP_BALL || type == AnimationMessage.PASS_BALL_STATE || type == AnimationMessage.DUNK_BALL_STATE || type == AnimationMessage.ALLEY_OOP_STATE || type == AnimationMessage.BLOCK_BALL_STATE || type == AnimationMessage.STEAL_BALL_STATE || type == AnimationMessage.STEAL || type == AnimationMessage.SHOOT_BALL_STATE )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.CHANGE_POSITION )
		{
			p_stateMachine.nextState = ChangePosition.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.FREE_THROW )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION )
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.REBOUND_STATE )
		{  
			handled = false;
		} 
		else
		{
			return handled;
		}
		return handled;
	}

	public static ActionState instance ()
	{
		if ( null == s_instance )
		{
			s_instance = new SpinDunkFall();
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

	/// <summary>
	/// Not interruptible during the fall.
	/// </summary>
	public virtual object isInteruptable { get { return false; } }
}
