/*
 * Plays a man-to-man defender's block jump. enter starts the BLOCK animation with a BlockCommand
 * and a FinishedCommand queued, sizes the jump from the jump air time and resets the rotation
 * budget. Each tick, execute turns toward the ball until the summed alpha reaches
 * MAX_ROTATION_ALPHA and advances the jump. It knocks the player into FallBack when overlapping
 * the ball owner and able to fall. handleMessage mostly redirects the next state, and FINISHED
 * lands the player and switches to it.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ManToManBlock : ActionState
{
	/// <summary>
	/// Sum of the tick alphas since enter, capping how long the player tracks the ball; it is reset
	/// only in enter.
	/// </summary>
	private float m_rotationAlpha;

	[NonSerialized]
	private static float MAX_ROTATION_ALPHA = 2f;

	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		// This value is overwritten below; ManToManIdle is the next state that stands when enter
		// returns.
		p_stateMachine.nextState = ManToMan.instance();
		PriorityQueue priorityQueue = new PriorityQueue();
		priorityQueue.enqueue((IPriorityQueueElement)new BlockCommand(((GameEntity)player).id));
		priorityQueue.enqueue((IPriorityQueueElement)new FinishedCommand(((GameEntity)player).id));
		player.startAnimation(AnimationNames.BLOCK, priorityQueue, false, false, true);
		p_stateMachine.nextState = ManToManIdle.instance();
		player.targetHeight = 0.0;
		// The initial jump velocity comes from the jump animation's air time, so the jump is sized
		// to that animation.
		player.calculateInitialVelocity(player.jumpAnimationAirTime());
		m_rotationAlpha = 0f;
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		if (!(m_rotationAlpha >= MAX_ROTATION_ALPHA))
		{
			m_rotationAlpha = (float)(m_rotationAlpha + p_alpha);
			player.lookAt(player.match.ball.location, p_alpha);
		}
		player.parabolicJump();
		if (player.overlappedBallOwner && player.canFall)
		{
			// Height is saved before the change and written back after it, so the airborne height
			// carries into FallBack whatever the transition does to it.
			double height = player.height;
			p_stateMachine.changeState(FallBack.instance());
			// Set after changeState, so this overrides any next state that FallBack's enter
			// assigns.
			p_stateMachine.nextState = ManToManIdle.instance();
			player.height = height;
		}
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
	}

	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		bool result = true;
		int type = p_msg.type;
		if (type == AnimationMessage.BLOCK)
		{
			result = false;
		}
		else if (type == AnimationMessage.BLOCK_BALL_STATE)
		{
			result = false;
		}
		else if (type == AnimationMessage.RACE)
		{
			p_stateMachine.nextState = Race.instance();
			result = false;
		}
		else if (type == AnimationMessage.REBOUND_STATE)
		{
			p_stateMachine.nextState = ReboundAction.instance();
			result = false;
		}
		else if (type == AnimationMessage.FINISHED)
		{
			// The player is put back on the ground before switching to whichever next state the
			// earlier messages left.
			p_stateMachine.player.height = 0.0;
			p_stateMachine.changeToNextState();
			result = false;
		}
		else if (type == AnimationMessage.CHANGE_POSITION)
		{
			p_stateMachine.nextState = ChangePosition.instance();
			result = false;
		}
		else if (type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION)
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			result = false;
		}
		else if (type == AnimationMessage.MAN_TO_MAN_SWAP)
		{
			p_stateMachine.nextState = ManToManInterpose.instance();
			result = false;
		}
		else if (type == AnimationMessage.IDLE)
		{
			// IDLE is routed to the same follow-up as MAN_TO_MAN_CHANGE_POSITION.
			p_stateMachine.nextState = ManToManChangePosition.instance();
			result = false;
		}
		else if (type == AnimationMessage.DRIVE_INTERCEPT_FAIL_STATE)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// A block in progress cannot be interrupted.
	/// </summary>
	public virtual object isInteruptable => false;

	public static ActionState instance()
	{
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new ManToManBlock();
		}
		return s_instance;
	}

	public static void releaseInstance()
	{
		if (!RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = null;
		}
	}
}
