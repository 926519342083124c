/*
 * Throws the ball up for the tip-off, then leaves it to gravity on each update.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class JumpBall : BallState
{
	
	 static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		double m_time = m_ball.tipOffDelayTime + GameSettings.instance ().alphaForAnimation ( AnimationNames.JUMP_BALL ) * 0.35f;
		double m_gravity = GameSettings.instance ().getGravity ();
		double m_targetTime = m_time;
		double m_targetHeight = 16f;
		double m_currentHeight = 0f;

		// This solves h = v·t + g·t²/2 for v, starting from height 0 with a target height of 16.
		// The time t is the tip-off delay plus 35% of the jump-ball animation alpha. For example,
		// t = 2 and g = -4 give v = (16 + 8) / 2 = 12.
		m_ball.verticalVelocity = ( m_targetHeight - m_gravity * m_targetTime * m_targetTime * 0.5f - m_currentHeight ) / m_targetTime;
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		p_stateMachine.ball.updateGravity ( p_alpha );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new JumpBall ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public JumpBall()
    {
    }
}
