/*
 * Moves the chosen receiver to the team's receiving position and catches the pass. Each tick the
 * steering target is refreshed. The catch animation starts when the ball's remaining flight time
 * drops below a share of that animation's length, and the opposing team is switched to defense.
 * When the ball is waiting, the player switches to Dribble and, unless driving, takes possession.
 * If the pass is no longer aimed at this player, the state finishes.
 */
using System;
using UnityEngine;

[Serializable]
public class Receive : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.steeringTarget = player.team.receivingPosition;
		// Within 0.5 of the target, the player starts without running or arrive steering.
		if ( !player.atTarget( 0.5f ) )
		{
			player.startAnimation( AnimationNames.RUN, default( PriorityQueue ), true, false, true );
			player.steering.arriveOn();
		}
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		var ball = player.match.ball;
		player.steeringTarget = player.team.receivingPosition;
		// The threshold is 90% of the RECEIVE_BALL animation length; a length of 20 gives 18, so
		// the catch starts once less than 18 remains in flight.
		var alphaDeficitMultiplier = GameSettings.instance().alphaForAnimation( AnimationNames.RECEIVE_BALL ) * 0.9f;
		if ( ball.passing() && ball.timeLeftInFlight() < alphaDeficitMultiplier )
		{
			player.startAnimation( AnimationNames.RECEIVE_BALL, default( PriorityQueue ), false, false, true );
			player.team.opposingTeam.changeToDefense();
		}
		else if ( player.atTarget( 0.5f ) )
		{
			player.steering.arriveOff();
			player.startAnimation( AnimationNames.IDLE, default( PriorityQueue ), true, false, true );
			player.trackBall( p_alpha );
		}
		if ( p_stateMachine.player.match.ball.isWaiting() )
		{
			p_stateMachine.changeState( Dribble.instance() );
			// Players under a Drive or DriveTraining controller skip the possession change and the
			// retarget to home.
			if ( !( p_stateMachine.player.controller.state is Drive ) && !( p_stateMachine.player.controller.state is DriveTraining ) )
			{
				p_stateMachine.changePossessionStatus( true );
				if ( false == p_stateMachine.player.actionController.state.Equals( DriveAction.instance() ) )
				{
					p_stateMachine.player.steeringTarget = p_stateMachine.player.homeLocation;
				}
			}
		}
		else
		{
			var catchingPlayer = ball.owner;
			// Finishes when nobody holds the ball, when the holder's team targets a different
			// receiver, or when the holder is not passing and no pass is in flight.
			if ( catchingPlayer == null || catchingPlayer.team.receiver != player || ( catchingPlayer != null && !catchingPlayer.isPassing() && !ball.passing() ) )
			{
				p_stateMachine.finished();
			}
		}
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.steering.arriveOff();
	}

	public virtual object isInteruptable { get { return true; } }

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		var handled = true;
		var attackingPlayer = p_stateMachine.player;
		var type = p_msg.type;
		if ( type == AnimationMessage.PASS_BALL_STATE )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.PASS )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.CHANGE_POSITION )
		{
			// CHANGE_POSITION switches at once only while someone is dribbling the ball; it
			// returns false either way.
			if ( attackingPlayer.match.ball.owner && attackingPlayer.match.ball.owner.isDribbling() )
			{
				p_stateMachine.changeState( ChangePosition.instance() );
			}
			handled = false;
		}
		else if ( type == AnimationMessage.IDLE )
		{
			handled = false;
		}
		else
		{
			return handled;
		}
		return handled;
	}

	public static ActionState instance ()
	{
		if ( null == s_instance )
		{
			s_instance = new Receive();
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
