/*
 * Flies a normal shot. Entering calls startShot, and each update advances the ball with
 * updateShot. Once the move is past 75% the rebounderChosen flag is set; the check reads progress
 * before this update moves the ball on.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class Shot : BallState
{
	
	 static BallState s_instance;
	
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.startShot ();
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		if (m_ball.percentageMove > 0.75f)
		{
			m_ball.rebounderChosen = true;
		}
		m_ball.updateShot ( p_alpha );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new Shot ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public Shot()
    {
    }
}
