/*
 * Carries the ball through a pass that goes astray. Entering sets the flight up with
 * startMissedPass, and each update advances it with the same updatePass used for normal passes. No
 * data is kept per ball.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PassMiss : BallState
{
	
	 static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.startMissedPass ();
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.updatePass ( p_alpha );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new PassMiss ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public PassMiss()
    {
    }
}
