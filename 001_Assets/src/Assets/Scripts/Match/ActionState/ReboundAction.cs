/*
 * Steers a player to the ball's target spot during a rebound. Entering starts the run animation,
 * turns arrive steering on and sets the steering target to the ball's target. Each update re-aims
 * at that spot and ends the action once the ball is falling from the goal, is owned, or the team
 * stops rebounding. Otherwise it switches to ReboundJostle when the player is close enough or
 * overlaps another rebounder. All per-player data comes from the state machine passed in, so one
 * shared instance serves every player.
 */
using System;
using UnityEngine;

[Serializable]
public class ReboundAction : ActionState
{
	
	
	
	
	 static ActionState s_instance;
	
	public virtual void  enter ( ActionStateMachine p_stateMachine  )
	{
		Player m_player = p_stateMachine.player;
		
		m_player.startAnimation ( AnimationNames.RUN, null, true, false, true );
		
		m_player.steering.arriveOn ();
		
		reboundPosition ( m_player );
	}
	
	public virtual void  execute ( ActionStateMachine p_stateMachine, double p_alpha  )
	{
		Player m_player = p_stateMachine.player;
		Ball m_ball = m_player.match.ball;
		
		double m_reboundDistance;
		// The reach shrinks for softer balls: from a setting of 10, a layup gives 7 and a rolling
		// ball gives 4, so the player must get nearer before jostling.
		m_reboundDistance = GameSettings.instance ().reboundDistance ();
		if (m_ball.isLayup ()) {
			m_reboundDistance *= 0.7f;
		}
		else if (m_ball.isRolling ()) {
			m_reboundDistance *= 0.4f;
		}
	
		if (( m_player.match.ball.isFallingFromGoal () || (m_player.team.isRebounding () == false ) || ( m_player.match.ball.isOwned () == true ) )) {
			p_stateMachine.finished ();
		}
		else {
			if (( m_player.atTarget ( m_reboundDistance )) || ( m_player.overlapWithRebounder == true ) )
			{
				p_stateMachine.changeState ( ReboundJostle.instance () );
			}
			reboundPosition ( m_player );
		}
	}
	
	public virtual void  reboundPosition ( Player p_player  )
	{
		Vector2D m_target = p_player.match.ball.target;
		p_player.steeringTarget = m_target;
	}
	
	public virtual void  exit ( ActionStateMachine p_stateMachine  )
	{
		Player m_player = p_stateMachine.player;
		m_player.steering.arriveOff ();
	}
	
	public virtual bool  handleMessage ( GameMessage p_msg, ActionStateMachine p_stateMachine  )
	{
		return true;
	}
	
	public virtual object isInteruptable {
		get {
			return true;
		}
	}
	
	public static ActionState instance (  )
	{
		if (null == s_instance) {
			s_instance = new ReboundAction ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public ReboundAction()
    {
    }
}
