/*
 * Sets a pick: one of two pick animations is chosen at random, and the player turns toward
 * actionTargetPlayer each tick. The state finishes as soon as no target is set. Every message
 * returns true, and exit does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class SetPick : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		// Random.value above 0.5 gives PICK_1 and otherwise PICK_2, an even split.
		if ( UnityEngine.Random.value > 0.5f )
		{
			player.startAnimation( AnimationNames.PICK_1 , default( PriorityQueue ), true, false, true );
		}
		else
		{
			player.startAnimation( AnimationNames.PICK_2 , default( PriorityQueue ), true, false, true );
		}
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		// The target is checked every tick, so clearing it ends the pick on the next execute.
		if ( player.actionTargetPlayer )
		{
			player.rotateHeadingTowardsTarget( player.actionTargetPlayer.position2D, p_alpha );
		}
		else
		{
			p_stateMachine.finished();
		}
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{  
	}

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		return true;
	}

	public virtual object isInteruptable { get { return true; } }

	public static ActionState instance ()
	{
		if ( null == s_instance )
		{
			s_instance = new SetPick();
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
