/*
 * Holds play between the end of a period and the next match state. On entry both teams huddle, the
 * ball is freed and a countdown of 30 starts. Each tick drains the countdown by p_alpha, then
 * switches to the state given to setNextMatchState. That state must be set before changing into
 * this shared instance, because exit clears it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class EndOfPeriod : MatchState
{
  [NonSerialized]
  private static MatchState s_instance = null;
  /// <summary>
  /// Counts down from 30 by p_alpha; with an alpha of 0.5 per update, the switch comes on the 60th
  /// update.
  /// </summary>
  private double m_nextTransitionTime;
  private MatchState m_nextMatchState;
  public EndOfPeriod()
  {
    m_nextTransitionTime = (float)0;
    m_nextMatchState = null;
  }

  static EndOfPeriod()
  {
  }

  public override void enter(MatchStateMachine p_stateMachine)
  {
    Match match = null;
    Ball ball = null;
    if (RuntimeServices.EqualityOperator(null, p_stateMachine))
      return;
    p_stateMachine.model.timeBar.fill();
    match = p_stateMachine.model;
    if (null == match)
      return;
    match.awayTeam.controller.changeState(TeamHuddle.instance());
    match.homeTeam.controller.changeState(TeamHuddle.instance());
    ball = match.ball;
    if (null != ball.owner)
    {
      ball.owner = null;
      if (!ball.isLoose())
        ball.controller.changeState(FallFromGoal.instance());
    }
    m_nextTransitionTime = (float)30;
  }

  public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
    m_nextTransitionTime -= p_alpha;
    // If no next state was set, the countdown keeps falling below zero and the state never leaves.
    if (!(m_nextTransitionTime > (float)0))
      if (!RuntimeServices.EqualityOperator(null, m_nextMatchState))
        p_stateMachine.changeState(m_nextMatchState);
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
    m_nextMatchState = null;
    m_nextTransitionTime = (float)0;
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new EndOfPeriod();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }

  public virtual void setNextMatchState(MatchState p_state)
  {
    m_nextMatchState = p_state;
  }
}
