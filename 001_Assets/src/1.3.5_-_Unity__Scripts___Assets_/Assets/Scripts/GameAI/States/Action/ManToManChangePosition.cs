/*
 * Runs a man-to-man defender toward a steering target with arrival steering. While the assigned
 * opponent holds the ball, it keeps that opponent's target y but replaces x with a fixed per-team
 * value. It returns to ManToManIdle once within 1 of the target, when the ball is near the hoop or
 * the opposing team is on offense, or in training whenever the team controller is not in
 * DrillInbound.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ManToManChangePosition : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		player.startAnimation(AnimationNames.RUN, (PriorityQueue)null, true, false, true);
		player.steering.arriveOn();
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		// The current target is kept so it can be restored when the assignment has no ball.
		Vector2D steeringTarget = player.steeringTarget;
		if ((bool)(UnityEngine.Object)player.defenseTarget && player.defenseTarget.hasBall())
		{
			// cache is the player's reusable vector, so the steering target then points at it; the
			// home team uses x=30 and the away team x=64.
			Vector2D cache = player.cache;
			cache.copy(player.defenseTarget.steeringTarget);
			if (player.team.isHomeTeam())
			{
				cache.x = 30f;
			}
			else
			{
				cache.x = 64f;
			}
			player.steeringTarget = cache;
		}
		else
		{
			player.steeringTarget = steeringTarget;
		}
		// Any one condition ends the move, e.g. a ball heuristic distance of 35 to the hoop is
		// under 40 and stops it even far from the target.
		if (player.atTarget(1.0) || player.match.ball.distanceHeurToHoop(player.team.opposingTeam.opposingBasket) < 40.0 || player.team.opposingTeam.onOffense(true) || (!player.team.controller.state.Equals(DrillInbound.instance()) && player.match.isTraining()))
		{
			p_stateMachine.changeState(ManToManIdle.instance());
		}
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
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
			s_instance = new ManToManChangePosition();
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
