/*
 * Idles a man-to-man defender with a random looping guard animation while tracking the ball, and
 * promotes it to ManToMan when the assignment comes into play. In training, promotion happens when
 * the opposing controller is in DrillOffense or the player's defend button flag is set. In a
 * match, promotion happens when the assignment is within 50 in x of the basket the opposing team
 * attacks, or within 9 in x of the player's home. A throw-in assignment or a rebounding opposing
 * team blocks promotion in a match.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class ManToManIdle : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter(ActionStateMachine p_stateMachine)
	{
		Player player = p_stateMachine.player;
		// Clamped random index as in ManToMan, e.g. value 1.0 with 3 animations gives 3, clamped
		// to 2.
		object animationName = AnimationNames.GUARD_IDLE_ANIMS[Mathf.Min(Mathf.FloorToInt(UnityEngine.Random.value * AnimationNames.GUARD_IDLE_ANIMS.length), AnimationNames.GUARD_IDLE_ANIMS.length - 1)];
		if (!(animationName is string))
		{
			animationName = RuntimeServices.Coerce(animationName, typeof(string));
		}
		player.startAnimation((string)animationName, (PriorityQueue)null, true, false, true);
	}

	public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
	{
		double basketRange = 50.0;
		double homeRange = 9.0;
		Player player = p_stateMachine.player;
		if ((bool)(UnityEngine.Object)player.defenseTarget)
		{
			double x = player.defenseTarget.position2D.x;
			// Distance is measured in x only, e.g. an assignment at x=80 and a basket at x=90
			// gives 10, under basketRange.
			double num = Math.Abs(x - player.team.opposingTeam.opposingBasket.location.x);
			double num2 = Math.Abs(x - player.homeLocation.x);
			if (!player.atBall())
			{
				player.trackBall(p_alpha);
			}
			if (player.match.isTraining())
			{
				TeamState state = player.team.opposingTeam.controller.state;
				if (state.Equals(DrillOffense.instance()) || state.Equals(DrillOffense.instance()) || player.defendButtonFlag)
				{
					p_stateMachine.changeState(ManToMan.instance());
				}
			}
			else if (num < basketRange || !(num2 >= homeRange))
			{
				if (!player.defenseTarget.isThrowinPlayer() && !player.defenseTarget.team.isRebounding())
				{
					p_stateMachine.changeState(ManToMan.instance());
				}
			}
		}
		else
		{
			// Without an assignment the player only tracks the ball and never promotes.
			player.trackBall(p_alpha);
		}
	}

	public virtual void exit(ActionStateMachine p_stateMachine)
	{
	}

	public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
	{
		// Returns false only for MAN_TO_MAN_CHANGE_POSITION and true for all other types.
		return AnimationMessage.MAN_TO_MAN_CHANGE_POSITION != p_msg.type;
	}

	public virtual object isInteruptable => true;

	public static ActionState instance()
	{
		if (RuntimeServices.EqualityOperator((object)null, (object)s_instance))
		{
			s_instance = new ManToManIdle();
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
