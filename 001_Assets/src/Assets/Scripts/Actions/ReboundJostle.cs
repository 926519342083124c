/*
 * Holds a player jostling for a rebound. Random rebound animations loop while the player faces a
 * basket chosen by whether their team was on offense. The player switches to Race once the ball is
 * neither in a rebound pass nor a shot. They also switch when a rebound pass aimed at someone else
 * is past half its move. When the ball reaches this rebound player they switch to Dribble.
 */
using System;
using UnityEngine;

[Serializable]
public class ReboundJostle : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		// Random.value can be 1, so floor(value × length) can equal length; Min clamps it. For
		// example, length 4 and value 1 give 4, which is clamped to index 3.
		player.startAnimation( AnimationNames.REBOUND_ANIMATIONS[Mathf.Min( Mathf.FloorToInt( UnityEngine.Random.value * AnimationNames.REBOUND_ANIMATIONS.length ), AnimationNames.REBOUND_ANIMATIONS.length - 1 )] as string, default( PriorityQueue ), false, false, true );
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		var ball = player.match.ball;
		if ( player.team.wasOnOffense )
		{
			player.lookAt( player.team.opposingBasket.location, p_alpha );
		}
		else
		{
			player.lookAt( player.team.opposingTeam.opposingBasket.location, p_alpha );
		}
		// During a shot nothing changes; during a rebound pass only non-targets leave, and only
		// after percentageMove passes 0.5.
		if ( ball.controller.state == ReboundPass.instance() || ball.isShooting() )
		{
			if ( ball.controller.state == ReboundPass.instance() && ball.reboundPlayer != player && ball.percentageMove > 0.5 )
			{
				player.changeToRace();
			}
		}
		else
		{
			player.changeToRace();
		}
		if ( player.atBallHeight() && !player.match.ball.isOwned() && player.match.ball.reboundPlayer == player )
		{
			if (player.match.ball.rebound)
			{
				// Rebound feedback appears only when ball.rebound is set, flagged as home for a
				// human team.
				bool home = player.team.isHuman;
				player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_REBOUND, home);
			}

			p_stateMachine.changeState( Dribble.instance() );
		}
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
	}

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		var iftest = 0;
		if ( AnimationMessage.MAN_TO_MAN_CHANGE_POSITION == p_msg.type )
		{
			iftest = 0;
		}
		else if ( AnimationMessage.FINISHED == p_msg.type )
		{
			// FINISHED restarts a fresh random rebound animation so the jostle loops;
			// MAN_TO_MAN_CHANGE_POSITION also returns false but does nothing.
			p_stateMachine.player.startAnimation( AnimationNames.REBOUND_ANIMATIONS[Mathf.Min( Mathf.FloorToInt( UnityEngine.Random.value * AnimationNames.REBOUND_ANIMATIONS.length ), AnimationNames.REBOUND_ANIMATIONS.length - 1 )] as string, default( PriorityQueue ), false, false, true );
			iftest = 0;
		}
		else
		{
			iftest = 1;
		}
		return iftest != 0;
	}

	public virtual object isInteruptable { get { return true; } }

	public static ActionState instance ()
	{
		if ( null == s_instance )
		{
			s_instance = new ReboundJostle();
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
