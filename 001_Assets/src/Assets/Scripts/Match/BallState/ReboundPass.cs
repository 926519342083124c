/*
 * Carries the ball from the rim to the chosen rebounder. Entering calls startReboundPass. Each
 * update points the ball's target at the rebounder's current position before updateRebound moves
 * the ball, so the ball follows a player who keeps moving.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ReboundPass : BallState
{
	
	 static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.startReboundPass ();
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.target = m_ball.reboundPlayer.position2D;
		
		m_ball.updateRebound ( p_alpha );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new ReboundPass ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public ReboundPass()
    {
    }
}
