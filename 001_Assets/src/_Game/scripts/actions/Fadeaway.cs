/*
 * Runs a player's fadeaway jump shot as one state of the action state machine, shared through a
 * lazily created instance. enter starts the fadeaway animation with a ball-release command
 * followed by a finish command, sets up the jump, points the look-at target at the ball and makes
 * Idle the next state. Each tick execute turns the player toward the basket, and parabolicJump
 * sets both the height and a backward drift from startLocation. A SHOOT message releases the ball
 * through processShotMessage. FINISHED moves to whatever nextState holds by then: Idle, unless a
 * RACE, REBOUND_STATE or position-change message replaced it first.
 */
using System;

[Serializable]
public class Fadeaway : ActionState
{
	/// <summary>
	/// Fractions of animation progress at which the player leaves and touches the ground; the
	/// airborne window is LAND_PERCENT minus LIFT_PERCENT, 0.4 here.
	/// </summary>
	[NonSerialized()]
	public static double LIFT_PERCENT = 0.3f;
	
	[NonSerialized()]
	public static double LAND_PERCENT = 0.7f;

	/// <summary>
	/// Progress fraction handed to the JumpShotCommand; it lies inside the 0.3 to 0.7 airborne
	/// window.
	/// </summary>
	[NonSerialized()]
	public static double BALL_RELEASE_PERCENTAGE = 0.52f;
	
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		PriorityQueue queue = new PriorityQueue();
		queue.enqueue( new JumpShotCommand( player.id, BALL_RELEASE_PERCENTAGE ) );
		queue.enqueue( new FinishedCommand( player.id ) );
		player.startAnimation( 
							AnimationNames.FADEAWAY,
							queue,
							false,
							true,
							true );
		// calculateInitialVelocity gets the same airTime that parabolicJump passes to
		// setExpectedHeight, so both work from one flight duration.
		player.calculateInitialVelocity( airTime() );
		player.targetHeight = 0;

		// Set on entry as the default destination that the FINISHED handler's changeToNextState
		// uses.
		p_stateMachine.nextState = IdleAction.instance();

		Vector2D target = player.getProperty( PlayerProperties.LOOK_AT_TARGET ) as Vector2D;
		target.copy( p_stateMachine.player.match.ball.location );

		// parabolicJump adds its backward offset to startLocation on every tick, so it must be set
		// here before execute runs.
		player.startLocation = player.position2D;

		player.skills.useFadeAway();
		if( player.inThreePointRange() )
			player.skills.useShoot3Pointer();
		
		player.setIsShooting( true );
	}
	
	public virtual void parabolicJump( Player p_player )
	{
		double animationPercentage = p_player.animation.percentageComplete;
		double percentageOfAir = animationPercentage;
		
		// Remaps progress inside the airborne window to 0..1 with factor 1 / (1 - (1 - 0.7 + 0.3))
		// = 2.5; for progress 0.5 this gives (0.5 - 0.3) * 2.5 = 0.5. Outside the window the
		// height fraction is 0.
		if( percentageOfAir < LIFT_PERCENT || percentageOfAir > LAND_PERCENT )
			percentageOfAir = 0;
		else 
		{
			percentageOfAir -= LIFT_PERCENT;
			percentageOfAir *= 1 / (1f - (1 - LAND_PERCENT + LIFT_PERCENT));
		}
		
		p_player.setExpectedHeight( percentageOfAir, airTime() );
		
		// After landing, the drift fraction is forced to 1 so the player stays at the full offset
		// instead of snapping back to startLocation; before lift-off it stays 0.
		if( animationPercentage > LAND_PERCENT )
			percentageOfAir = 1;
		
		// The cache vector is scratch space. It takes the direction from the current position to
		// the opposing basket, normalizes it, scales it by -4 times the drift fraction and adds it
		// to startLocation, so the player ends up to 4 units straight away from the basket.
		Vector2D awayTarget = p_player.cache;
		awayTarget.copy( p_player.team.opposingBasket.location );
		awayTarget.decrementBy( p_player.position2D );
		awayTarget.normalize();
		awayTarget.scaleBy( (float)percentageOfAir * -4 );
		awayTarget.incrementBy( p_player.startLocation );
		p_player.position2D.copy( awayTarget );
	}
	
	public virtual double airTime()
	{
		// 1 - (1 - LAND + LIFT) reduces to LAND - LIFT, the airborne share (0.4), which scales the
		// fadeaway animation's alpha from GameSettings.
		double air = 1 - ( 1f - LAND_PERCENT + LIFT_PERCENT );
		return GameSettings.instance().alphaForAnimation( AnimationNames.FADEAWAY ) * air;
	}

	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.lookAt( player.team.opposingBasket.location, p_alpha );
		parabolicJump( player );
	}
	
	public virtual void exit( ActionStateMachine p_stateMachine )
	{
		p_stateMachine.player.height = 0;
		p_stateMachine.player.setIsShooting( false );
	}

	void processShotMessage( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		Ball ball = player.match.ball;
		
		bool shotSucess;
		// Success is rolled and the animation detached from the ball before ownership is checked.
		shotSucess = ProbabilityCalculator.instance().shotSuccess( player );

		player.animation.setAttached( false );

		// Only a player still holding the ball shoots it and has a field goal attempt recorded.
		if( ball.owner == player )
		{
			player.match.ball.shoot( shotSucess, Ball.FADE_AWAY_SHOT );
			
			player.team.statistics.recordFieldGoal( player, shotSucess );
		}
	}

	virtual public bool handleMessage( 
									GameMessage p_msg, 
		   							ActionStateMachine p_stateMachine )
	{
		// Returns false for each recognised type, including those it only ignores, and true for
		// any other type.
		bool result = true;

		int type = p_msg.type;
		if( type == AnimationMessage.RACE ) 
		{
			// RACE, REBOUND_STATE and the position-change messages only replace nextState; the
			// switch happens when FINISHED calls changeToNextState.
			p_stateMachine.nextState = Race.instance();
			result= false;
		}		
		else if( type == AnimationMessage.REBOUND_STATE )
		{
			p_stateMachine.nextState = ReboundAction.instance();
			result = false;
		}
		else if((type == AnimationMessage.JUMP_BALL) 
		        || (type == AnimationMessage.PASS_BALL_STATE) 
		        || (type == AnimationMessage.DUNK_BALL_STATE) 
		        || (type == AnimationMessage.ALLEY_OOP_STATE) 
		        || (type == AnimationMessage.BLOCK_BALL_STATE) 
		        || (type == AnimationMessage.STEAL_BALL_STATE) 
		        || (type == AnimationMessage.STEAL) 
		        || (type == AnimationMessage.SHOOT_BALL_STATE))
			result = false;
		
		else if( type == AnimationMessage.SHOOT )
		{
			processShotMessage( p_stateMachine );
			result = false;
		}	
		
		else if( type == AnimationMessage.FINISHED )
		{
			Player player = p_stateMachine.player;
			player.height = 0;
			// Height and possession status are cleared before the switch, so the next state (Idle
			// by default) starts on the ground.
			p_stateMachine.changePossessionStatus( false );
			p_stateMachine.changeToNextState();
			result= false;
		}	
		
		else if( type == AnimationMessage.CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ChangePosition.instance();
			result= false;
		}
		
		else if(type == AnimationMessage.FREE_THROW) 
			result= false;
		
		else if( type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			result= false;
		}
		return (result);
	}

     public static ActionState instance() 
	{
		// Created on first call; releaseInstance drops it so the next call builds a fresh object.
		if( s_instance == null )
			s_instance = new Fadeaway();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
	
	/// <summary>
	/// A fadeaway in progress reports itself as not interruptable.
	/// </summary>
	public virtual object isInteruptable
	{
		get
		{
		    return(false);
		}
	}
}
