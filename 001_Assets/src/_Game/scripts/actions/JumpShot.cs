/*
 * Runs a standard jump shot or, from far out, a hail mary, as one shared action state. enter picks
 * the variant, starts its animation with a release command and a finish command, sets up the jump,
 * aims the look-at target at the ball and makes Idle the next state. execute turns the player
 * toward the basket and chooses the jump curve from the running animation's name. On SHOOT,
 * processShotMessage decides success and fires the ball as the variant recorded in m_wasHailMary.
 * FINISHED clears height and possession status and switches to nextState.
 */
using System;

[Serializable]
public class JumpShot : ActionState
{
	/// <summary>
	/// Set on enter and read when SHOOT arrives; as a field of the one shared instance, it holds
	/// the choice of whichever player entered this state most recently.
	/// </summary>
	private bool m_wasHailMary;
	
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		PriorityQueue queue = new PriorityQueue();
		
		// A hail mary is chosen when the team is not on offense and distanceToGoalHeuristic
		// exceeds 0.3 of Court.COURT_WIDTH; if the width were 30, that means beyond 9 units.
		if( !player.team.onOffense( true ) && player.distanceToGoalHeuristic() > Court.COURT_WIDTH * 0.3f )
		{
			// The hail mary releases at half the animation and uses its own air time.
			queue.enqueue( new JumpShotCommand( player.id, 0.5f ) );
			queue.enqueue( new FinishedCommand( player.id ) );
			player.startAnimation( 
								AnimationNames.HAIL_MARY,
								queue,
								false,
								true,
								true );
			player.calculateInitialVelocity( player.hailMaryAirTime() );
			m_wasHailMary = true;

			player.skills.useHailMary();
		}
		else
		{
			queue.enqueue( new JumpShotCommand( player.id, 0.35f ) );//ball release percentage
			queue.enqueue( new FinishedCommand( player.id ) );
			player.startAnimation( 
								AnimationNames.JUMP_SHOT,
								queue,
								false,
								true,
								true );
			// Regular shots use the generic jump air time, while the hail mary uses
			// hailMaryAirTime.
			player.calculateInitialVelocity( player.jumpAnimationAirTime() );
			m_wasHailMary = false;
		}
		
		player.targetHeight = 0;

		p_stateMachine.nextState = IdleAction.instance();

		Vector2D target = player.getProperty( PlayerProperties.LOOK_AT_TARGET ) as Vector2D;
		target.copy( p_stateMachine.player.match.ball.location );

		// The three-point skill use applies to both variants.
		if( player.inThreePointRange() )
			player.skills.useShoot3Pointer();
		
		player.setIsShooting( true );
	}
	
	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.lookAt( player.team.opposingBasket.location, p_alpha );
		// Chooses by animation name rather than m_wasHailMary, so the jump curve follows whichever
		// animation is actually playing.
		if( player.animation.name == AnimationNames.HAIL_MARY )
			player.parabolicJumpHailMary();
		else
			player.parabolicJump();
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
		// Single-player training drills take success from the drill tracker instead of the
		// probability calculator.
		if( player.match.isSingleTraining() )
			shotSucess = player.match.drillTracker.actionSuccess( player );
		else
			shotSucess = ProbabilityCalculator.instance().shotSuccess( player );

		player.animation.setAttached( false );

		// Only a player still owning the ball shoots and has the field goal recorded; the
		// animation is detached either way.
		if( ball.owner == player )
		{
			if( m_wasHailMary )
				player.match.ball.shoot( shotSucess, Ball.HAIL_MARY_SHOT );
			else
				player.match.ball.shoot( shotSucess, Ball.SWISH_SHOT );
			
			player.team.statistics.recordFieldGoal( player, shotSucess );
		}
	}

	virtual public bool handleMessage( 
									GameMessage p_msg, 
		   							ActionStateMachine p_stateMachine )
	{
		bool result = true;

		int type = p_msg.type;
		if( type == AnimationMessage.RACE ) 
		{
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
			// Grounds the player and clears possession status before switching to nextState, which
			// is Idle unless a RACE, REBOUND_STATE or position-change message replaced it.
			player.height = 0;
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
		if( s_instance == null )
			s_instance = new JumpShot();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
	
	/// <summary>
	/// Neither shot variant can be interrupted.
	/// </summary>
	public virtual object isInteruptable
	{
		get
		{
		    return(false);
		}
	}
}
