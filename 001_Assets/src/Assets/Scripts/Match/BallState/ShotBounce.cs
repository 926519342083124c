/*
 * Plays a shot that clanks off the rim and then goes on. Entering starts the shot with 1 and
 * shifts the target y by 0.6: up three times in four, down otherwise. It sets the move type to the
 * rim shot and stores the shot's start position. In phase 0 the ball follows the rail to the rim,
 * and rebounderChosen is set past 50%. At the rim it clanks and arcs toward the shooter team's
 * opposing basket. In phase 1 it follows that arc, restores the start position and finishes the
 * shot.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
 
[Serializable]
public class ShotBounce : BallState
{
	  
	
	
	   static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.startShot ( 1f );
		if (( UnityEngine.Random.value < 0.75f ) )
		{
			m_ball.target.y = m_ball.target.y + 0.6f;
		}
		else
		{
			m_ball.target.y = m_ball.target.y - 0.6f;
		}
		m_ball.moveType = Ball.RIM_SHOT;
		m_ball.shotPhase = 0;
		
		Vector2D m_startPosition = m_ball.shotStart;
		m_startPosition.copy ( m_ball.location );
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		if (m_ball.shotPhase < 2)
		{
			m_ball.followRail ( p_alpha );
			if (m_ball.percentageMove > 0.5f)
			{
				m_ball.rebounderChosen = true;
			}
			if (( m_ball.percentageMove >= 1f ) ) {
				
				m_ball.shotPhase = m_ball.shotPhase + 1;
				if (1 == m_ball.shotPhase) {
					SoundManager.getInstance ().play ( "shot_miss_rim_clank" );
					
					float m_xOffset;
					if ( m_ball.isLayup () ) {
						m_xOffset = 10f;
					}
					else {
						m_xOffset = 20f;
					}
					// The arc's first argument is 10 for a layup and 20 for other shots. The ball
					// keeps its current height, and the owner must still be set here.
					m_ball.setBallArc ( m_xOffset, m_ball.owner.team.opposingBasket.location, m_ball.height );
				}
				else {
					m_ball.start = m_ball.shotStart;
					m_ball.finishShot ();
				}
			}
		}
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new ShotBounce ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}


}
