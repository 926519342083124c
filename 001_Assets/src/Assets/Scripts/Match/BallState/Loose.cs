/*
 * Handles a ball that no one holds. Entering records the last holder, clears the owner and the
 * loose timer, and tells both teams the ball is loose; in single training it instead uses up a
 * drill shot and resets the drill controllers. Each update moves the ball, checks bounds and adds
 * alpha to the loose time. Exit clears the rebound flag and the timer.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class Loose : BallState
{
	
	 static BallState s_instance;
	
	public virtual void  enter ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		Match m_match = m_ball.match;

		// Casting to UnityEngine.Object makes the null test use Unity's own equality, so a
		// destroyed owner counts as null and lastTouch keeps its earlier value.
		if (((UnityEngine.Object) (m_ball.owner)) != null) {
			m_ball.lastTouch = m_ball.owner;
		}
		
		m_ball.owner = null;
		m_ball.looseTime = 0f;
		
		if (m_match.isSingleTraining ()) {
			m_match.drillTracker.useShot ();
			m_match.homeTeam.controller.changeState ( SingleDrillInbound.instance () );
			m_match.awayTeam.controller.changeState ( SingleDrillBackHome.instance () );
		}
		else if ( m_match.gameClock.isExpired () == false )
		{
			m_match.homeTeam.looseBall ();
			m_match.awayTeam.looseBall ();
		}
	}
	
	public virtual void  execute ( BallStateMachine p_stateMachine, double p_alpha  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.looseUpdate ( p_stateMachine, p_alpha );
		m_ball.testOutOfBounds ( p_stateMachine );
		m_ball.looseTime = m_ball.looseTime + p_alpha;
	}
	
	public virtual void  exit ( BallStateMachine p_stateMachine  )
	{
		Ball m_ball = p_stateMachine.ball;
		m_ball.rebound = false;
		m_ball.looseTime = 0f;
	}
	
	public static BallState instance (  )
	{
		if (null == s_instance) {
			s_instance = new Loose ();
		}
		return s_instance;
	}
	
	public static void  releaseInstance (  )
	{
		if (null != s_instance) {
			s_instance = null;
		}
	}

    public Loose()
    {
    }
}
