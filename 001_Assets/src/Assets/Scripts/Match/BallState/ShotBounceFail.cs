/*
 * Plays a missed shot that bounces off the rim. Entering starts the shot with 1, shifts the target
 * y by 0.6 up or down with even odds, and marks the shot unsuccessful. In phase 0 the ball follows
 * the rail to the rim, and rebounderChosen is set past 70%. At the rim nothing more is set up when
 * reboundToPlayer is true. Otherwise the ball clanks and arcs to a nearby landing point. When the
 * phase 1 rail completes, finishShot runs.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
 
[Serializable]
public class ShotBounceFail : BallState
{
	 
	
	
	   static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.startShot ( 1f );
		if (( UnityEngine.Random.value < 0.5f ) )
		{
			m_ball.target.y = m_ball.target.y + 0.6f;
		}
		else
		{
			m_ball.target.y = m_ball.target.y - 0.6f;
		}
		m_ball.moveType = Ball.RIM_SHOT;
		m_ball.successful = false;
		m_ball.shotPhase = 0;
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		if (m_ball.shotPhase < 2)
		{
			m_ball.followRail ( p_alpha );
			if (m_ball.percentageMove > 0.7f)
			{
				m_ball.rebounderChosen = true;
			}
			if (( m_ball.percentageMove >= 1f ) ) {
				m_ball.shotPhase = m_ball.shotPhase + 1;
				if (1 == m_ball.shotPhase) {
					if (m_ball.reboundToPlayer ()) {
					}
					else {
						SoundManager.getInstance ().play ( "shot_miss_rim_clank" );
						
						Vector2D m_vecToGoal = m_ball.m_vector;
						m_vecToGoal.copy ( m_ball.location );
						// The landing point moves 2 units further from y = 25 on the side where
						// the ball hit. For example, contact at y = 24.4 gives 22.4, and contact
						// at 25.6 gives 27.6.
						if (m_ball.location.y < 25) {
							m_vecToGoal.y = m_vecToGoal.y - 2f;
						}
						else {
							m_vecToGoal.y = m_vecToGoal.y + 2f;
						}
						float m_xOffset;
						if ( m_ball.isLayup () ) {
							m_xOffset = 10f;
						}
						else {
							m_xOffset = 20f;
						}
						m_ball.setBallArc ( m_xOffset, m_vecToGoal, m_ball.height );
					}
				}
				else {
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
			s_instance = new ShotBounceFail ();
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
