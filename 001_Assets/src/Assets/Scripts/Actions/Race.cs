/*
 * Chases a loose ball. enter starts a run with arrive steering toward the ball, and execute
 * retargets the ball each tick. The state finishes once the ball is owned or out of bounds. If the
 * player reaches the ball at the right height and may take it, they switch to Dribble. Every
 * message returns true.
 */
using System;
using UnityEngine;

[Serializable]
public class Race : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.steeringTarget = player.match.ball.location;
		player.startAnimation( AnimationNames.RUN, default( PriorityQueue ), true, false, true );
		player.steering.arriveOn();
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		if ( player.match.ball.isOwned() || player.match.ball.isOutOfBounds() )
		{
			p_stateMachine.finished();
		}
		else
		{
			// Reaching the ball is not enough: it must be claimable, or the team must be
			// rebounding with the rebound assigned to this team.
			if ( player.atBall() && player.atBallHeight() )
			{
				if ( player.match.ball.isClaimable() || ( player.team.isRebounding() && isReboundingPlayer( player ) ) )
				{
					p_stateMachine.changeState( Dribble.instance() );
					return;
				}
			}
			player.steeringTarget = player.match.ball.location;
		}
	}

	/// <summary>
	/// True when no rebound player is set or the set one is a teammate; an opponent as rebound
	/// player gives false.
	/// </summary>
	public virtual bool isReboundingPlayer ( Player p_player )
	{
		var team = p_player.team;
		var ball = team.match.ball;
		var reboundPlayer = ball.reboundPlayer;
		return !( reboundPlayer != null ) || reboundPlayer.team == team;
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.steering.arriveOff();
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
			s_instance = new Race();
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
