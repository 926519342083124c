/*
 * Runs a player's part in a jump ball. enter starts the jump-ball animation with a JumpBallCommand
 * followed by an IdleCommand, stores Idle as the next state and starts a jump. Each tick execute
 * advances the jump and tracks the ball. On the JUMP_BALL message, the first jumper to handle it
 * while the ball has no owner wins. The winner takes ownership, tip-passes to its team's shooting
 * guard, puts that player into Receive and records the tip-off. The IDLE message then moves the
 * player to nextState.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class JumpBallPlayer : ActionState
{
	private List<Vector2D> m_path;
	
	private int m_pathIndex;
	
	private bool m_direction;
	
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void JumpBall()
	{
	}

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		PriorityQueue queue = new PriorityQueue();
		queue.enqueue( new JumpBallCommand( player.id ) );
		queue.enqueue( new IdleCommand( player.id ) );
		player.startAnimation( 
							AnimationNames.JUMP_BALL,
							queue,
							false,
							false,
							true );
		// Idle is stored on the player's actionController; the IDLE message later triggers
		// changeToNextState.
		player.actionController.nextState = IdleAction.instance();
		player.targetHeight = 0;
		
		player.calculateInitialVelocity( player.jumpAnimationAirTime() );
	}
	
	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.parabolicJump();
		player.trackBall( p_alpha );
	}
	
	public virtual void exit( ActionStateMachine p_stateMachine )
	{
		p_stateMachine.player.height = 0;
	}



	
	virtual public bool handleMessage( 
									GameMessage p_msg, 
		   							ActionStateMachine p_stateMachine )
	{
		bool result = true;

		int type = p_msg.type;
		if( type == AnimationMessage.DUNK_BALL_STATE )
			result = false;
		
		else if( type == AnimationMessage.PASS_BALL_STATE )
			result = false;
		
		else if( type == AnimationMessage.JUMP_BALL ) 
		{
			Player player = p_stateMachine.player;

			// In the FirstMatch tutorial only the human team's jumper can take the ball; outside
			// it, either jumper can.
			if( TutorialController.isStatus( Tutorial.FirstMatch ) )
			{
				Player teamMate = null;
				Ball ball = player.match.ball;
				
				if( player.team.isHuman && ball.owner == null )//win the jump ball
				{
					teamMate = player.team.courtPlayers[ PlayerPositions.SHOOTING_GUARD ];
					// Setting the owner before the pass means the other jumper's later JUMP_BALL
					// finds an owner and does nothing, which is what decides the winner.
					ball.owner = player;
					player.team.receiver = teamMate;
					ball.pass( true, Ball.TIP_PASS, teamMate.position2D );
					teamMate.actionController.changeState( Receive.instance() );
					player.match.firstPossessionTeam = player.team;
					player.team.statistics.recordTipOff();
				} 
			}
			else
			{
				Player player2 = p_stateMachine.player;
				Ball ball2 = player2.match.ball;
				if(ball2.owner == null)//win the jump ball
				{
					Player receiver = player2.team.courtPlayers[ PlayerPositions.SHOOTING_GUARD ];
					ball2.owner = player2;
					player2.team.receiver = receiver;
					ball2.pass( true, Ball.TIP_PASS, receiver.position2D );
					receiver.actionController.changeState( Receive.instance() );
					player2.match.firstPossessionTeam = player2.team;
					player2.team.statistics.recordTipOff();
				}
			}
			// The message counts as handled whether or not this jumper won.
			result = false;
		}		
		else if( type == AnimationMessage.IDLE ) 
		{
			Player player = p_stateMachine.player;
			p_stateMachine.changeToNextState();
			result= false;
		}	
		else if( type == AnimationMessage.CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ChangePosition.instance();
			result= false;
		}
		
		else if( type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ManToManChangePosition.instance();
			result= false;
		}
		
		return (result);
	}

	virtual public object isInteruptable
	{
		get
		{
			return (false);
		}
	}

     public static ActionState instance() 
	{
		if( s_instance == null )
			s_instance = new JumpBallPlayer();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
}
