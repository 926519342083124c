/*
 * Drives a spin-dunk jump from the player's spot toward the opposing basket. enter fixes a start
 * point, an end point short of the basket and a height below the basket, then solves the launch
 * speed. execute places the player along that line and arc from animation progress. On FINISHED
 * the player snaps to the end pose and shoots a dunk if still holding the ball. The player then
 * gives up possession and moves to SpinDunkFall, whose nextState enter set to IdleAction.
 */
using System;
using UnityEngine;

[Serializable]
public class SpinDunk : ActionState
{
	[NonSerialized]
	private static ActionState s_instance;

	/// <summary>
	/// Gap left between the jump's end point and the basket location.
	/// </summary>
	[NonSerialized]
	private static double DISTANCE_FOR_DUNK = 1.9f;

	/// <summary>
	/// Subtracted from the basket's height to give targetHeight.
	/// </summary>
	[NonSerialized]
	private static double FEET_UNDER_BASKET = 8.5f;

	/// <summary>
	/// Airborne length of the jump in alphaForAnimation units; height only changes over this final
	/// part of the animation.
	/// </summary>
	[NonSerialized]
	private static double TIME_IN_FREEFALL = 24;

	public virtual void enter ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		var preFinishedCommand = new PriorityQueue();
		preFinishedCommand.enqueue( new FinishedCommand( player.id ) );
		player.startAnimation( AnimationNames.SPIN_DUNK_PRE , preFinishedCommand, false, true , true );
		player.startLocation = player.position2D;
		var v = player.m_vector;
		var dist = (double)0;
		v.copy( player.team.opposingBasket.location );
		v.decrementBy( player.startLocation );
		dist = v.length;
		v.normalize();
		// Scales the unit vector to dist − 1.9: 10 away gives an end point 8.1 along the line, 1.9
		// short of the basket. Closer than 1.9, the scale is negative and points away from the
		// basket.
		v.scaleBy( ( float ) ( dist - DISTANCE_FOR_DUNK ) );
		v.incrementBy( player.startLocation );
		player.targetLocation = v;
		player.height = (double)0;
		// targetHeight must be set before calculateInitialVelocity, which reads it.
		player.targetHeight = player.team.opposingBasket.height - FEET_UNDER_BASKET;
		calculateInitialVelocity( p_stateMachine, AnimationNames.SPIN_DUNK_PRE );
		p_stateMachine.nextState = IdleAction.instance();
		if ( player.useDunk )
		{
			player.skills.useSpinDunk();
		}
		// Both flags stay set until exit clears them.
		player.setIsDunking( true );
		player.setIsShooting( true );
	}

	public virtual void execute ( ActionStateMachine  p_stateMachine,  double  p_alpha )
	{
		var player = p_stateMachine.player;
		player.rotateHeadingTowardsTarget( player.team.opposingBasket.location, p_alpha );
		// Height and location are both recomputed from the animation's progress each tick.
		setExpectedHeight( p_stateMachine );
		setExpectedLocation( p_stateMachine );
	}

	public virtual void exit ( ActionStateMachine  p_stateMachine )
	{
		var player = p_stateMachine.player;
		player.setIsDunking( false );
		player.setIsShooting( false );
	}

	public virtual void setExpectedHeight ( ActionStateMachine  p_stateMachine )
	{
		setExpectedHeight( p_stateMachine, false );
	}

	public virtual void setExpectedHeight ( ActionStateMachine  p_stateMachine,  bool  p_max )
	{
		var player = p_stateMachine.player;
		var alphaForFullAni = GameSettings.instance().alphaForAnimation( AnimationNames.SPIN_DUNK_PRE );
		var p = p_stateMachine.player.animation.percentageComplete;
		if ( p_max )
		{
			p = 1;
		}
		var time = p * alphaForFullAni;
		time = mapToAirTime( time, alphaForFullAni );
		var grv = GameSettings.instance().getGravity();
		var height = 0.5f * grv * time * time + player.initialVerticalVelocity * time;
		player.height = height;
	}

	public virtual double  mapToAirTime ( double  p_time, double  p_animationAlphas )
	{
		var adjustment = default( double );
		var outVal = default( double );
		// The first alpha − 24 of the animation maps to air time 0. With alpha 40, p 0.25 gives
		// time 10, below 16, so 0; p 0.5 gives 20 − 16 = 4. At p = 1 the result is always 24.
		adjustment = p_animationAlphas - TIME_IN_FREEFALL;
		if ( adjustment <= p_time )
		{
			outVal = p_time - adjustment;
		}
		else
		{
			outVal = (float)0;
		}
		return outVal;
	}

	public virtual void calculateInitialVelocity ( ActionStateMachine  p_stateMachine )
	{
		calculateInitialVelocity( p_stateMachine, AnimationNames.TOMAHAWK_PRE );
	}

	/// <summary>
	/// Solves v0 from g·T²/2 + v0·T = targetHeight with T = 24, so full progress puts the player
	/// exactly at targetHeight. For example, g = −0.01 and target 1.5 give v0 = (1.5 + 2.88) / 24 ≈
	/// 0.1825.
	/// </summary>
	public virtual void calculateInitialVelocity ( ActionStateMachine  p_stateMachine,  string  animationName )
	{
		var player = p_stateMachine.player;
		var gravity = GameSettings.instance().getGravity();
		var fallTime = TIME_IN_FREEFALL;
		player.initialVerticalVelocity = ( player.targetHeight - ( gravity * fallTime * fallTime * 0.5f ) ) / fallTime;
	}

	public virtual void setExpectedLocation ( ActionStateMachine  p_stateMachine )
	{
		setExpectedLocation( p_stateMachine, false );
	}

	/// <summary>
	/// Interpolates linearly from startLocation to targetLocation by progress p and writes the
	/// result into position2D; p_max snaps to the end point.
	/// </summary>
	public virtual void setExpectedLocation ( ActionStateMachine  p_stateMachine,  bool  p_max )
	{
		var player = p_stateMachine.player;
		var start = player.startLocation;
		var p = player.animation.percentageComplete;
		if ( p_max )
		{
			p = 1;
		}
		var v = player.m_vector;
		v.copy( player.targetLocation );
		v.decrementBy( start );
		var length = v.length;
		v.normalize();
		v.scaleBy( ( float ) ( length * p ) );
		v.incrementBy( start );
		player.position2D.copy( v );
	}

	public virtual bool handleMessage ( GameMessage  p_msg,  ActionStateMachine  p_stateMachine )
	{
		var handled = true;
		var type = p_msg.type;
		if ( type == AnimationMessage.JUMP_BALL || type == AnimationMessage.PASS_BALL_STATE || type == AnimationMessage.DUNK_BALL_STATE || type == AnimationMessage.ALLEY_OOP_STATE || type == AnimationMessage.BLOCK_BALL_STATE || type == AnimationMessage.STEAL_BALL_STATE || type == AnimationMessage.STEAL || type == AnimationMessage.SHOOT_BALL_STATE )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.FINISHED )
		{
			var p = p_stateMachine.player;
			var ball = p.match.ball;
			// The dunk counts as boosted after a fast-break drive or when the DUNK or DRIVE button
			// was boosted.
			p.boostedDunk = p.fastBreakDrive || p.isBoosted(Button.DUNK) || p.isBoosted(Button.DRIVE);
			var success = ProbabilityCalculator.instance().shotSuccess( p );
			success = true;
			// Snaps to the final height and location so the player is at the end of the jump when
			// the dunk is taken.
			setExpectedHeight( p_stateMachine, true );
			setExpectedLocation( p_stateMachine, true );
			// Stats and the shot happen only if the player still owns the ball; possession is
			// dropped and SpinDunkFall entered either way.
			if ( ball.owner == p )
			{
				p.team.statistics.recordFieldGoal( p, success );
				p.team.statistics.recordDunk( p, success );
				p.match.ball.shoot( success, Ball.DUNK_SHOT );
			}
			p_stateMachine.changePossessionStatus( false );
			p_stateMachine.changeState( SpinDunkFall.instance() );
			handled = false;
		}
		else if ( type == AnimationMessage.CHANGE_POSITION )
		{
			p_stateMachine.nextState = ChangePosition.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.FREE_THROW )
		{
			handled = false;
		}
		else if ( type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION )
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			handled = false;
		}
		else if ( type == AnimationMessage.REBOUND_STATE )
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
			s_instance = new SpinDunk();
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

	/// <summary>
	/// Cannot be interrupted mid-jump.
	/// </summary>
	public virtual object isInteruptable { get { return false; } }
}
