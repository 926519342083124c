/*
 * Runs a man-to-man defender to the steering target while facing the look-at target, using arrival
 * steering and the same run-or-backpedal choice as ManToManAdjustHome. Each tick it may switch to
 * ManToManIdle, ChangePosition, StumbleFall, ManToMan or ManToManBlock. Only the first of these
 * returns at once; the others fall through, so a later change in the same tick replaces an earlier
 * one. exit copies facing into heading and turns arrival off.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ManToManInterpose : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		player.useFacing = true;
		player.steering.arriveOn();
		// Thirty full-alpha steps snap the heading toward the steering target before the first
		// tick.
		for (int num = 0; num < 30; num++)
		{
			((MovingEntity)player).rotateHeadingTowardsTarget(player.steeringTarget, 1.0);
		}
		setRunAnimation(player);
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		setRunAnimation(player);
		if ((UnityEngine.Object)player.defenseTarget == (UnityEngine.Object)null || player.team.isRebounding())
		{
			player.actionController.changeState(ManToManIdle.instance());
			return;
		}
		// No return follows, so the rest of this tick still runs and may change state again.
		if (!player.inDefenseRange())
		{
			player.actionController.changeState(ChangePosition.instance());
		}
		player.fakeInterpose(player);
		Vector2D p_targetPosition = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
		player.face(p_targetPosition, p_alpha);
		// With instant movement set, three extra full-alpha face calls turn the player almost at
		// once.
		if (TestValues.s_instantMove)
		{
			player.face(p_targetPosition, 1.0);
			player.face(p_targetPosition, 1.0);
			player.face(p_targetPosition, 1.0);
		}
		if (player.overlapWithIdler && player.canFall)
		{
			p_stateMachine.changeState(StumbleFall.instance());
			// After the stumble, the player comes back to interposing.
			p_stateMachine.nextState = instance();
		}
		if (player.atTarget(0.5))
		{
			p_stateMachine.changeState(ManToMan.instance());
		}
		// Checked last, so a block replaces any state chosen earlier in this tick.
		if (player.shouldBlock())
		{
			p_stateMachine.changeState(ManToManBlock.instance());
		}
	}

	private void setRunAnimation(Player p_player)
	{
		// The angle between facing and heading, above π/2, selects the backwards run.
		double num = Mathf.Acos(p_player.facing.x * ((MovingEntity)p_player).heading.x + p_player.facing.y * ((MovingEntity)p_player).heading.y);
		if (num > 1.5707964f)
		{
			p_player.startAnimation(AnimationNames.RUNNING_BACKWARDS, (PriorityQueue)null, true, false, true);
		}
		else
		{
			p_player.startAnimation(AnimationNames.RUN, (PriorityQueue)null, true, false, true);
		}
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		// Heading takes the facing direction so the player keeps looking the same way after facing
		// control ends.
		player.useFacing = false;
		((MovingEntity)player).heading.copy(player.facing);
		((MovingEntity)player).setHeading(((MovingEntity)player).heading);
		player.steering.arriveOff();
	}

	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		// Returns true for every message.
		return true;
	}

	public virtual object isInteruptable => true;

	public static ActionState instance()
	{
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new ManToManInterpose();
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
