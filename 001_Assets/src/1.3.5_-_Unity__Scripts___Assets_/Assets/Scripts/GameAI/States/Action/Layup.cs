/*
 * Runs a player's layup as a single shared action state. enter starts the layup animation with a
 * LayupCommand and a FinishedCommand queued. It also sets up a jump timed to that animation,
 * steers toward a point beside the opposing basket and marks the player as shooting. execute turns
 * the player toward the basket early in the animation and then locks steering, advancing the jump
 * every tick. handleMessage resolves the shot on a LAYUP message and, on FINISHED, moves to
 * ReboundAction if the ball is still being shot, or else to the stored next state; exit restores
 * height, speed, steering and the shooting flag.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class Layup : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		PriorityQueue priorityQueue = new PriorityQueue();
		priorityQueue.enqueue((IPriorityQueueElement)new LayupCommand(((GameEntity)player).id));
		priorityQueue.enqueue((IPriorityQueueElement)new FinishedCommand(((GameEntity)player).id));
		player.startAnimation(AnimationNames.Layup, priorityQueue, false, true, true);
		// Default follow-up state; later messages such as RACE or REBOUND_STATE may overwrite it
		// before FINISHED calls changeToNextState.
		p_stateMachine.nextState = IdleAction.instance();
		player.targetHeight = 0.0;
		// The jump's initial velocity is derived from the layup animation's time, so the jump is
		// sized to that animation.
		player.calculateInitialVelocity(player.layupAnimationTime());
		player.steering.arriveOn();
		player.layupSpeed();
		// m_vector and cache are the player's own reusable vectors, so steeringTarget ends up
		// pointing at one of them rather than at a new object.
		Vector2D vector = player.m_vector;
		Vector2D cache = player.cache;
		vector.copy(player.team.opposingBasket.location);
		cache.copy(vector);
		// Two candidates sit 1 unit either side of the basket in y, e.g. a basket at y=25 gives 26
		// and 24; the nearer one wins, and a tie goes to cache.
		vector.y = vector.y + 1f;
		cache.y = cache.y - 1f;
		if (player.position2D.distanceTo(vector) < player.position2D.distanceTo(cache))
		{
			player.steeringTarget = vector;
		}
		else
		{
			player.steeringTarget = cache;
		}
		player.setIsShooting(true);
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		Player player = p_stateMachine.player;
		// For the first 30% of the animation the player keeps turning toward the basket; after
		// that the heading is fixed for the rest of the layup.
		if (player.animation.percentageComplete < 0.3f)
		{
			player.lookAt(player.team.opposingBasket.location, p_alpha);
		}
		else
		{
			player.fixedSteering = true;
		}
		player.parabolicJumpLayup();
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		player.height = 0.0;
		player.steering.arriveOff();
		player.normalSpeed();
		player.fixedSteering = false;
		player.setIsShooting(false);
	}

	private void processShotMessage(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		Ball ball = player.match.ball;
		bool p_success;
		// A human team whose user gave input with the DRIVE or LAYUP choice uses that choice's
		// stored success; every other case rolls through ProbabilityCalculator.
		if (player.team.isHuman && player.match.userUsedInput && (player.team.activeChoice.name == Button.DRIVE || player.team.activeChoice.name == Button.LAYUP))
		{
			p_success = player.team.activeChoice.success;
		}
		else
		{
			p_success = ProbabilityCalculator.instance().shotSuccess(player);
		}
		player.animation.setAttached(false);
		// Only a player who still owns the ball shoots it and gets a field goal recorded; if the
		// ball changed owner, nothing is shot.
		if ((UnityEngine.Object)ball.owner == (UnityEngine.Object)player)
		{
			player.match.ball.shoot(p_success, Ball.LAYUP);
			player.team.statistics.recordFieldGoal(player, p_success);
		}
	}

	/// <summary>
	/// Returns false for every message type this state reacts to or swallows, and true for any
	/// other type.
	/// </summary>
	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		bool state = true;
		int messageType = p_msg.type;
		if (messageType == AnimationMessage.RACE)
		{
			p_stateMachine.nextState = Race.instance();
			state = false;
		}
		else if (messageType == AnimationMessage.REBOUND_STATE)
		{
			p_stateMachine.nextState = ReboundAction.instance();
			state = false;
		}
		else if (messageType == AnimationMessage.JUMP_BALL || messageType == AnimationMessage.PASS_BALL_STATE || messageType == AnimationMessage.DUNK_BALL_STATE || messageType == AnimationMessage.ALLEY_OOP_STATE || messageType == AnimationMessage.BLOCK_BALL_STATE || messageType == AnimationMessage.STEAL_BALL_STATE || messageType == AnimationMessage.STEAL || messageType == AnimationMessage.SHOOT_BALL_STATE || messageType == AnimationMessage.LAYUP_STATE)
		{
			state = false;
		}
		else if (messageType == AnimationMessage.LAYUP)
		{
			processShotMessage(p_stateMachine);
			state = false;
		}
		else if (messageType == AnimationMessage.FINISHED)
		{
			Player player = p_stateMachine.player;
			player.height = 0.0;
			// Possession status is cleared before the state switch; a ball still in a shot sends
			// the player to rebound instead of the stored next state.
			p_stateMachine.changePossessionStatus(false);
			if (player.match.ball.isShooting())
			{
				p_stateMachine.nextState = ReboundAction.instance();
			}
			p_stateMachine.changeToNextState();
			state = false;
		}
		else if (messageType == AnimationMessage.CHANGE_POSITION)
		{
			p_stateMachine.nextState = ChangePosition.instance();
			state = false;
		}
		else if (messageType == AnimationMessage.FREE_THROW)
		{
			state = false;
		}
		else if (messageType == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION)
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			state = false;
		}
		return state;
	}

	public static ActionState instance()
	{
		// Lazily creates one instance shared by all players, which is why per-player data lives on
		// Player and not here.
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new Layup();
		}
		return s_instance;
	}

	public static void releaseInstance()
	{
		// After release, the next instance() call builds a fresh object.
		if (!RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Layups cannot be interrupted; the flag is returned as a boxed bool.
	/// </summary>
	public virtual object isInteruptable => false;
}
