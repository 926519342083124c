/*
 * Runs an overtime period the same way as the regular periods. When the clock has expired, no
 * field goal attempt is active and the ball asks for no delay, it goes through EndOfPeriod to
 * Intermission. Intermission then ends a decided match or waits to start another overtime. Leaving
 * restores a time scale of 1 and plays a whistle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Overtime : MatchState
{
  [NonSerialized]
  private static MatchState s_instance = null;
  public Overtime()
  {
  }

  static Overtime()
  {
  }

  public override void enter(MatchStateMachine p_stateMachine)
  {
  }

  public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
    Match match = null;
    Ball ball = null;
    Clock clock = null;
    if (RuntimeServices.EqualityOperator(null, p_stateMachine))
      return;
    match = p_stateMachine.model;
    if (null == match)
      return;
    ball = match.ball;
    clock = match.gameClock;
    if (clock.isExpired() && !ball.isFieldGoalAttemptActive() && !ball.shouldDelayEndOfPeriod())
    {
      EndOfPeriod endOfPeriod = (EndOfPeriod)EndOfPeriod.instance();
      // Intermission follows again, so repeated ties lead to repeated overtimes.
      endOfPeriod.setNextMatchState(Intermission.instance());
      p_stateMachine.changeState(endOfPeriod);
    }
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
    Time.timeScale = (float)1;
    SoundManager.getInstance().play("whistle8", (double)(float)0, 0);
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new Overtime();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }
}
