/*
 * Keeps a ball that has left the court moving under loose-ball physics while it loses speed. Each
 * update scales the velocity by 0.8 times the "EnergyLoss" setting, so with a setting of 1 the
 * speed drops to 80% on every update, whatever the alpha.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class OutOfBounds : BallState
{
	
	 static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.looseUpdate ( p_stateMachine, p_alpha );
		m_ball.velocity.scaleBy ( (float) ( 0.8f * GameSettings.instance ().getSpeedFor ( "EnergyLoss" ) ) );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new OutOfBounds ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public OutOfBounds()
    {
    }
}
