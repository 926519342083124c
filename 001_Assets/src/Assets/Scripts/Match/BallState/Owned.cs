/*
 * Pins a held ball to its owner on each update: it takes the owner's 2D position and sits at the
 * owner's height plus the pass height, then bounds are tested. The owner must be set before this
 * state runs, because execute reads it directly.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class Owned : BallState
{
	
	 static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.location.copy ( m_ball.owner.position2D );
		m_ball.height = m_ball.owner.height + Ball.PASS_HEIGHT;
		
		m_ball.testOutOfBounds ( p_stateMachine );
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new Owned ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public Owned()
    {
    }
}
