/*
 * Plays a shot fake while keeping the player turned toward the basket. The SHOOT point releases no
 * ball. It only makes every current defender call failedInterceptDrive. When the animation
 * finishes, control passes to player.shoot(). Unlike the real shot states, it sets no nextState on
 * enter and reports itself as interruptable.
 */
using System;
using UnityEngine;

[Serializable]
public class FakeShot : ActionState
{
	[NonSerialized()]
	static ActionState s_instance = null;

	public virtual void enter( ActionStateMachine p_stateMachine )
	{
		Player player = p_stateMachine.player;
		PriorityQueue queue = new PriorityQueue();
		
		// 0.55 is the progress fraction for the JumpShotCommand that produces the fake's SHOOT
		// point.
		queue.enqueue( new JumpShotCommand( player.id, 0.55f ) );
		queue.enqueue( new FinishedCommand( player.id ) );
		player.startAnimation( 
							AnimationNames.FAKE_SHOT,
							queue,
							false,
							true,
							true );
		
		player.skills.useFakeShot();
		player.setIsShooting( true );
	}
	
	public virtual void execute( ActionStateMachine p_stateMachine, double p_alpha )
	{
		Player player = p_stateMachine.player;
		player.lookAt( player.team.opposingBasket.location, p_alpha );
	}
	
	public virtual void exit( ActionStateMachine p_stateMachine )
	{
		p_stateMachine.player.setIsShooting( false );
	}
	
	void processShotMessage( ActionStateMachine p_stateMachine )
	{
		Player defender = null;
		Player player = null;
		UnityScript.Lang.Array temp = null;
		int defendersSize = 0;
		int counter = 0;
		
		player = p_stateMachine.player;
		temp = player.defenders;
		defendersSize = temp.length;
		
		// Each defender gets failedInterceptDrive at its own current position; with no defenders
		// nothing happens.
		if( defendersSize > 0 )
		{
			for( counter = 0; counter < defendersSize; ++counter )
			{
				defender = temp[ counter ] as Player;
				defender.failedInterceptDrive( defender.position2D );
			}
		}
		
	}
	
	void gotoNextState( ActionStateMachine p_stateMachine )
	{
		Player player = null;
		player = p_stateMachine.player;
		
		// Runs on FINISHED; this state never calls changeToNextState itself, so what follows
		// depends on player.shoot().
		player.shoot();
	}

	virtual public bool handleMessage( 
									GameMessage p_msg, 
		   							ActionStateMachine p_stateMachine )
	{
		// Returns false for recognised types and true otherwise; RACE, REBOUND_STATE and
		// CHANGE_POSITION only store a nextState for a later transition.
		bool consumed = true;

		int type = p_msg.type;
		if( type == AnimationMessage.RACE )
		{
			p_stateMachine.nextState = Race.instance();
			consumed = false;
		}
		
		else if( type == AnimationMessage.REBOUND_STATE )
		{
			p_stateMachine.nextState = ReboundAction.instance();
			consumed = false;
		}
		
		else if( type == AnimationMessage.SHOOT )
		{
			processShotMessage( p_stateMachine );
			
			consumed = false;
		}
		
		else if( type == AnimationMessage.FINISHED )
		{
			gotoNextState( p_stateMachine );
			consumed = false;
		}	
		
		else if( type == AnimationMessage.CHANGE_POSITION ) 
		{
			p_stateMachine.nextState = ChangePosition.instance();
			consumed = false;
		}
		
		return( consumed );
	}

    public static ActionState instance() 
	{
		if( s_instance == null )
			s_instance = new FakeShot();

		return( s_instance );
	}
	
	public static void releaseInstance()
	{
		if( s_instance != null )
			s_instance = null;
	}
	
	/// <summary>
	/// Unlike the real shot states, the fake can be interrupted.
	/// </summary>
	public virtual object isInteruptable
	{
		get
		{
			return (true);
		}
	}
}
