/*
 * Runs a man-to-man defender at normal speed with arrival steering toward the ball, switching to
 * ManToManSteal within 5 units. handleMessage returns false only for STEAL_BALL_STATE, and exit
 * turns arrival off.
 */
using Boo.Lang.Runtime;
using System;

[Serializable]
public class ManToManStealApproach : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		player.startAnimation(AnimationNames.RUN, (PriorityQueue)null, true, false, true);
		player.normalSpeed();
		player.steering.arriveOn();
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		// Reassigned every tick, so the target follows the ball's current location.
		player.steeringTarget = player.match.ball.location;
		if (player.atTarget(5.0))
		{
			p_stateMachine.changeState(ManToManSteal.instance());
		}
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		player.steering.arriveOff();
	}

	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		// Returns false only for STEAL_BALL_STATE and true for every other type.
		return p_msg.type != AnimationMessage.STEAL_BALL_STATE;
	}

	public static ActionState instance()
	{
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new ManToManStealApproach();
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

	public virtual object isInteruptable => true;
}
