/*
 * Keeps a man-to-man defender in a guarding stance. enter plays a randomly chosen guard idle
 * animation with a FinishedCommand queued, and each FINISHED message picks and starts another.
 * Every tick, execute drops to ManToManIdle when there is no defense target and switches to
 * ManToManInterpose when the player is not at the steering target. When the player is not at the
 * ball it turns the head toward the look-at target, and it switches to ManToManBlock when
 * shouldBlock says so.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ManToMan : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		PriorityQueue priorityQueue = new PriorityQueue();
		priorityQueue.enqueue((IPriorityQueueElement)new FinishedCommand(((GameEntity)player).id));
		// Random.value in [0,1] times the count, floored, gives the index; Min clamps the case
		// value==1, e.g. with 4 animations 1.0*4=4 becomes 3.
		object animationName = AnimationNames.GUARD_IDLE_ANIMS[Mathf.Min(Mathf.FloorToInt(UnityEngine.Random.value * AnimationNames.GUARD_IDLE_ANIMS.length), AnimationNames.GUARD_IDLE_ANIMS.length - 1)];
		if (!(animationName is string))
		{
			// The array element is untyped, so a non-string entry is coerced to string through the
			// Boo runtime.
			animationName = RuntimeServices.Coerce(animationName, typeof(string));
		}
		player.startAnimation((string)animationName, priorityQueue, false, false, true);
		player.height = 0.0;
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		if ((UnityEngine.Object)player.defenseTarget == (UnityEngine.Object)null)
		{
			// This switch goes through actionController rather than p_stateMachine, and the tick
			// ends here.
			player.actionController.changeState(ManToManIdle.instance());
			return;
		}
		player.fakeInterpose(player);
		// Being farther from the target than the bounding radius sends the player back to
		// interposing.
		if (!player.atTarget(player.boundingRadius))
		{
			p_stateMachine.changeState(ManToManInterpose.instance());
			return;
		}
		if (!player.atBall())
		{
			Vector2D p_target = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
			((MovingEntity)player).rotateHeadingTowardsTarget(p_target, p_alpha);
		}
		// The block check still runs after the head rotation in the same tick.
		if (player.shouldBlock())
		{
			p_stateMachine.changeState(ManToManBlock.instance());
		}
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
	}

	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		int num;
		if (AnimationMessage.FINISHED == p_msg.type)
		{
			PriorityQueue priorityQueue = new PriorityQueue();
			priorityQueue.enqueue((IPriorityQueueElement)new FinishedCommand(((GameEntity)p_stateMachine.player).id));
			// Uses the same clamped random pick as enter.
			object animationName = AnimationNames.GUARD_IDLE_ANIMS[Mathf.Min(Mathf.FloorToInt(UnityEngine.Random.value * AnimationNames.GUARD_IDLE_ANIMS.length), AnimationNames.GUARD_IDLE_ANIMS.length - 1)];
			if (!(animationName is string))
			{
				animationName = RuntimeServices.Coerce(animationName, typeof(string));
			}
			string p_name = (string)animationName;
			// When the pick equals the current animation, another name is started first so the
			// chosen animation is started as a change of name.
			if (p_stateMachine.player.animation.name == p_name)
			{
				p_stateMachine.player.startAnimation("not an animation", (PriorityQueue)null, false);
			}
			p_stateMachine.player.startAnimation(p_name, priorityQueue, false, false, true);
			// FINISHED counts as handled (false); every other message returns true.
			num = 0;
		}
		else
		{
			num = 1;
		}
		return num != 0;
	}

	/// <summary>
	/// Unlike the layup and block states, guarding can be interrupted.
	/// </summary>
	public virtual object isInteruptable => true;

	public static ActionState instance()
	{
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new ManToMan();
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
