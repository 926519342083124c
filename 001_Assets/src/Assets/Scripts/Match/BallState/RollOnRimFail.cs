/*
 * Plays a missed shot that rolls on the rim and then falls off or goes to a rebounder. Entering
 * works as in the made roll, with the same random rim point and 40% speed boost, but it marks the
 * shot unsuccessful. Phase 0 follows the rail to the rim and clanks, and phase 1 rolls one lap.
 * After that, if reboundToPlayer is true, phase 3 keeps the ball rolling until it nears a release
 * angle set from the rebounder's position and then passes it to that player. Otherwise phase 2
 * arcs the ball off the rim and finishes the shot.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
 
[Serializable]
public class RollOnRimFail : BallState
{
	private System.Double m_startAngle;
	private System.Double m_realTargetX;
	private System.Double m_rollPercentage;
	private Vector2D m_reboundPosition;
	/// <summary>
	/// m_releaseAngle is the rim angle in radians at which the ball is passed to the rebounder.
	/// m_currentAngle is the last angle written by updateRoll, and atFinishAngle compares the two.
	/// </summary>
	private System.Double m_releaseAngle;
	private System.Double m_currentAngle;
	[System.NonSerialized()]
	public static System.Double ROLL_TIME = 10;
	[System.NonSerialized()]
	public static System.Double ROLL_ANGLE = 6.2831855f;
	[System.NonSerialized()]
	public static System.Double RIM_RADIUS = 0.7f;
	
	
	   static BallState s_instance;
	
	public RollOnRimFail()
	{
  	}

	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = null;
		
		double xOffset;
		xOffset = 0f;
		
		double yOffset;
		yOffset = 0f;
		
		m_ball = p_stateMachine.ball;
		m_ball.startShot ();
		
		m_startAngle = UnityEngine.Random.value * 3.1415927f * 2;
		xOffset = UnityEngine.Mathf.Cos((float) m_startAngle) * RIM_RADIUS;
		yOffset = UnityEngine.Mathf.Sin((float) m_startAngle) * RIM_RADIUS;
		m_realTargetX = m_ball.target.x;
		m_ball.target.x = (float) ( m_ball.target.x + xOffset );
		m_ball.target.y = (float) ( m_ball.target.y + yOffset );
		m_ball.targetHeight = m_ball.targetHeight + 1;
		
		m_ball.moveType = Ball.RIM_SHOT_FAIL;
		m_ball.moveSpeed = m_ball.moveSpeed * 1.4f;
		m_ball.calculateInitialVelocity ();
		m_ball.shotPhase = 0;
		
		m_rollPercentage = 0f;
		m_ball.successful = false;
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		RollOnRimFail m_rollOnRimFail = this;
		Ball m_ball = p_stateMachine.ball;
		
		if (m_ball.shotPhase == 0) {
			m_ball.followRail ( p_alpha );
			if (( m_ball.percentageMove >= 1f ) ) {
				m_ball.shotPhase = m_ball.shotPhase + 1;
				SoundManager.getInstance ().play ( "shot_miss_rim_clank" );
			}
		}
		else if (1 == m_ball.shotPhase) {
			m_rollOnRimFail.updateRoll ( m_ball, p_alpha );
			if (( m_rollPercentage >= 1f ) ) {
				Vector2D m_vecToGoal = m_ball.m_vector;
				double m_xOffset;
				m_xOffset = 0f;
				double m_yOffset;
				m_yOffset = 0f;
				
				m_ball.shotPhase = m_ball.shotPhase + 1;
				// The drop point lies along the start angle at twice the rim radius, 1.4 from the
				// rim centre, so the ball falls off on the side where it first struck.
				m_xOffset = UnityEngine.Mathf.Cos((float) m_startAngle) * ( RIM_RADIUS * 2 );
				m_yOffset = UnityEngine.Mathf.Sin((float) m_startAngle) * ( RIM_RADIUS * 2 );
				m_vecToGoal.x = (float) ( m_realTargetX + m_xOffset );
				m_vecToGoal.y = (float) ( 25 + m_yOffset );
				
				if (m_ball.reboundToPlayer ()) {
					m_ball.shotPhase = 3;
					// Taking one off the roll percentage restarts the count for phase 3 without
					// moving the ball, because the angle shifts by a full turn and gives the same
					// rim position.
					m_rollPercentage -= 1;
					m_rollOnRimFail.calculateReboundPosition ( m_ball );
				}
				else {
					m_ball.setBallArc ( 8f, m_vecToGoal, m_ball.height - 1f );
				}
			}
		}
		else if (2 == m_ball.shotPhase) {
			m_ball.followRail ( p_alpha );
			if (( m_ball.percentageMove >= 1f ) ) {
				m_ball.finishShot ();
			}
		}
		else if (3 == m_ball.shotPhase) {
			m_rollOnRimFail.updateRoll ( m_ball, p_alpha );
			if (m_rollOnRimFail.atFinishAngle ()) {
				m_ball.pass ( true, Ball.REBOUND_PASS, m_ball.reboundPlayer.position2D );
			}
		}
	}
	
	private void  calculateReboundPosition ( Ball p_ball  )
	{
		Vector2D m_vecToGoal = p_ball.m_vector;
		Player m_player = p_ball.reboundPlayer;
		
		double m_moveAngle;
		m_moveAngle = 0f;
		
		m_vecToGoal.x = (float) m_realTargetX;
		m_vecToGoal.y = 25;
		m_vecToGoal.decrementBy ( m_player.position2D );
		// Atan2 gives the direction from the rebounder toward the rim centre, and the release
		// angle is that direction turned back by π/4. For example, a vector along +x gives 0, then
		// -0.785.
		m_moveAngle = UnityEngine.Mathf.Atan2 ( m_vecToGoal.y, m_vecToGoal.x );
		m_moveAngle -= 0.7853982f;
		m_releaseAngle = m_moveAngle;
	}
	
	private void  updateRoll ( Ball p_ball, double p_alpha  )
	{
		double xOffset;
		double yOffset;
		double percentageAngle;
		
		xOffset = 0f;
		yOffset = 0f;
		percentageAngle = 0f;
		
		m_rollPercentage += p_alpha / ROLL_TIME;
		percentageAngle = m_rollPercentage * ROLL_ANGLE;
		
		m_currentAngle = m_startAngle + percentageAngle;
		xOffset = m_realTargetX + UnityEngine.Mathf.Cos((float) m_currentAngle) * RIM_RADIUS;
		yOffset = 25 + UnityEngine.Mathf.Sin((float) m_currentAngle) * RIM_RADIUS;
		p_ball.location.x = (float) xOffset;
		p_ball.location.y = (float) yOffset;
	}
	
	private bool  atFinishAngle (  )
	{
		double m_current;
		m_current = 0f;
		double m_finish;
		m_finish = 0f;
		float m_difference;
		m_difference = 1;
		
		// C#'s % keeps the sign of the dividend, so negative angles are moved into [0, 2π); -0.785
		// becomes about 5.50. A match needs the two angles to lie within a tenth of a turn, about
		// 0.628 rad.
		m_current = m_currentAngle % 6.2831855f;
		if (!( m_current >= 0f )) m_current += 6.2831855f;
		m_finish = m_releaseAngle % 6.2831855f;
		if (!( m_finish >= 0f )) m_finish += 6.2831855f;
		
		m_difference = (float) ( m_finish - m_current );
		m_difference = UnityEngine.Mathf.Abs ( m_difference );
		return ( m_difference < 0.62831855f ? true : false );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new RollOnRimFail ();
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
