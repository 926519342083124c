/*
 * Runs a man-to-man steal attempt. enter rolls for success to pick the STEAL or STEAL_FAIL
 * animation, queueing a StealCommand and then a FinishedCommand, with ManToManIdle as the next
 * state. A STEAL message calls stealBall, which rolls again; on success it gives the ball to this
 * player, queues Dribble and records a turnover and a steal. FINISHED switches to the next state.
 * execute tracks the ball until the player holds it, then turns toward the opposing basket.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ManToManSteal : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		string text = null;
		Player player = p_stateMachine.player;
		Ball ball = player.match.ball;
		Player owner = ball.owner;
		// Overwritten below; ManToManIdle is the next state that stands after enter.
		p_stateMachine.nextState = ManToMan.instance();
		PriorityQueue priorityQueue = new PriorityQueue();
		priorityQueue.enqueue((IPriorityQueueElement)new StealCommand(((GameEntity)player).id));
		priorityQueue.enqueue((IPriorityQueueElement)new FinishedCommand(((GameEntity)player).id));
		// With no ball owner the roll is skipped and the fail animation plays.
		if ((bool)(UnityEngine.Object)owner && ProbabilityCalculator.instance().stealSuccess(player))
		{
			text = AnimationNames.STEAL;
			player.stealSuccess = true;
		}
		else
		{
			text = AnimationNames.STEAL_FAIL;
			player.stealSuccess = false;
		}
		player.startAnimation(text, priorityQueue, false, true, true);
		p_stateMachine.nextState = ManToManIdle.instance();
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		if ((UnityEngine.Object)player != (UnityEngine.Object)player.match.ball.owner)
		{
			player.trackBall(p_alpha);
			return;
		}
		((MovingEntity)player).rotateHeadingTowardsTarget(player.team.opposingBasket.location, p_alpha);
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
	}

	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		bool state = true;
		int messageType = p_msg.type;
		if (messageType == AnimationMessage.STEAL)
		{
			stealBall(p_stateMachine);
			state = false;
		}
		else if (messageType == AnimationMessage.BLOCK_BALL_STATE)
		{
			state = false;
		}
		else if (messageType == AnimationMessage.FINISHED)
		{
			p_stateMachine.changeToNextState();
			state = false;
		}
		else if (messageType == AnimationMessage.CHANGE_POSITION)
		{
			// By CHANGE_POSITION the steal may have succeeded, so the player dribbles if holding
			// the ball.
			if (p_stateMachine.player.hasBall())
			{
				p_stateMachine.nextState = Dribble.instance();
			}
			else
			{
				p_stateMachine.nextState = ManToManChangePosition.instance();
			}
			state = false;
		}
		else if (messageType == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION)
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			state = false;
		}
		return state;
	}

	private void stealBall(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		Ball ball = player.match.ball;
		// The owner is read before the ball is reassigned, so the turnover is credited to the
		// player who lost it.
		Player owner = ball.owner;
		// This roll is independent of the one in enter, so it can disagree with the animation that
		// was chosen.
		player.stealSuccess = ProbabilityCalculator.instance().stealSuccess(player);
		if (player.stealSuccess)
		{
			// Either of the two feedback texts is chosen with equal chance.
			if (UnityEngine.Random.value < 0.5f)
			{
				player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_STEAL, player.team.isHuman);
			}
			else
			{
				player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_TURNOVER, player.team.isHuman);
			}
			ball.owner = player;
			p_stateMachine.nextState = Dribble.instance();
			player.team.opposingTeam.statistics.recordTurnover(owner);
			player.team.statistics.recordSteal(player);
		}
	}

	public static ActionState instance()
	{
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new ManToManSteal();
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
