/*
 * Runs the first period. Each tick, once the clock has expired, no field goal attempt is active
 * and the ball asks for no delay, it hands over to the shared EndOfPeriod state with Halftime
 * queued next. Leaving refills the time bar, restores a time scale of 1 and plays a whistle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class FirstPeriod : MatchState
{
  [NonSerialized]
  private static MatchState s_instance = null;
  public FirstPeriod()
  {
  }

  static FirstPeriod()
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
    clock = p_stateMachine.model.gameClock;
    if (clock.isExpired() && !ball.isFieldGoalAttemptActive() && !ball.shouldDelayEndOfPeriod())
    {
      // The next state is set before changeState because EndOfPeriod.exit clears it, and
      // EndOfPeriod.enter does not set it.
      EndOfPeriod endOfPeriod = (EndOfPeriod)EndOfPeriod.instance();
      endOfPeriod.setNextMatchState(Halftime.instance());
      p_stateMachine.changeState(endOfPeriod);
    }
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
    p_stateMachine.model.timeBar.fill();
    Time.timeScale = (float)1;
    SoundManager.getInstance().play("whistle8", (double)(float)0, 0);
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new FirstPeriod();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }
}
