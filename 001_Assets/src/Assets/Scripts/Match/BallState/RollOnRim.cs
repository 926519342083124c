/*
 * Plays a shot that strikes the rim, rolls once around it and drops in. Entering starts the shot
 * toward a random point on a circle of rim radius around the target, one unit higher, with the
 * move speed raised by 40%. The ball then moves through shotPhase values. Phase 0 follows the rail
 * to that point and clanks. Phase 1 rolls one lap around the rim centre. Phase 2 arcs down to the
 * real target x and finishes the shot. The start angle, real target x and roll progress live on
 * the single shared instance and are reset on each entry.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class RollOnRim : BallState
{
	private System.Double m_startAngle;
	private System.Double m_realTargetX;
	private System.Double m_rollPercentage;
	  
	
	
	   static BallState s_instance;
	
	public RollOnRim()
	{
  	}
	[System.NonSerialized()]
	public static System.Double ROLL_TIME = 10;
	[System.NonSerialized()]
	public static System.Double ROLL_ANGLE = 6.2831855f;
	[System.NonSerialized()]
	public static System.Double RIM_RADIUS = 0.7f;



	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = null;
		
		double xOffset;
		xOffset = 0f;
		
		double yOffset;
		yOffset = 0f;
		
		m_ball = p_stateMachine.ball;
		m_ball.startShot ();
		
		// The start angle is uniform over a full turn. At angle 0 the target shifts 0.7 along x,
		// and at π/2 it shifts 0.7 along y.
		m_startAngle = UnityEngine.Random.value * 3.1415927f * 2;
		xOffset = UnityEngine.Mathf.Cos((float) m_startAngle) * RIM_RADIUS;
		yOffset = UnityEngine.Mathf.Sin((float) m_startAngle) * RIM_RADIUS;
		m_realTargetX = m_ball.target.x;
		m_ball.target.x = (float) ( m_ball.target.x + xOffset );
		m_ball.target.y = (float) ( m_ball.target.y + yOffset );
		m_ball.targetHeight = m_ball.targetHeight + 1;
		
		m_ball.moveType = Ball.RIM_ROLL_SHOT;
		m_ball.moveSpeed = m_ball.moveSpeed * 1.4f;
		m_ball.calculateInitialVelocity ();
		m_ball.shotPhase = 0;
		
		m_rollPercentage = 0f;
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		RollOnRim m_rollOnRim = this;
		Ball m_ball = p_stateMachine.ball;
		
		if (m_ball.shotPhase == 0) {
			m_ball.followRail ( p_alpha );
			if (( m_ball.percentageMove >= 1f ) ) {
				m_ball.shotPhase = m_ball.shotPhase + 1;
				SoundManager.getInstance ().play ( "shot_miss_rim_clank" );
			}
		}
		else if (1 == m_ball.shotPhase) {
			m_rollOnRim.updateRoll ( m_ball, p_alpha );
			if (( m_rollPercentage >= 1f ) ) {
				Vector2D m_vecToGoal = m_ball.m_vector;
				m_ball.shotPhase = m_ball.shotPhase + 1;
				m_vecToGoal.x = (float) m_realTargetX;
				// The rim centre is taken as y = 25, the same point updateRoll circles. The arc
				// starts one unit below the current height.
				m_vecToGoal.y = 25;
				m_ball.setBallArc ( 8f, m_vecToGoal, m_ball.height - 1f );
			}
		}
		else if (2 == m_ball.shotPhase) {
			m_ball.followRail ( p_alpha );
			if (( m_ball.percentageMove >= 1f ) ) {
				m_ball.shotPhase = m_ball.shotPhase + 1;
				m_ball.finishShot ();
			}
		}
	}
	
	private void  updateRoll ( Ball p_ball, double p_alpha  )
	{
		double xOffset;
		double yOffset;
		double percentageAngle;
		
		m_rollPercentage += p_alpha / ROLL_TIME;
		percentageAngle = m_rollPercentage * ROLL_ANGLE;		
		xOffset = m_realTargetX + UnityEngine.Mathf.Cos((float) ( m_startAngle + percentageAngle )) * RIM_RADIUS;
		yOffset = 25 + UnityEngine.Mathf.Sin((float) ( m_startAngle + percentageAngle )) * RIM_RADIUS;
		p_ball.location.x = (float) xOffset;
		p_ball.location.y = (float) yOffset;
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new RollOnRim ();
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
