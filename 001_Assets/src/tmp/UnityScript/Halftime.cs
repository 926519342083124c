/*
 * Holds play at halftime. Entry huddles both teams, parks the ball in Wait, refills the time bar
 * and fires the registered callbacks. Nothing happens per tick. Only MATCH_RESUME leaves,
 * switching to SecondPeriod; other messages fall back to the state machine.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Halftime : MatchState
{
  [NonSerialized]
  private static MatchState s_instance = null;
  public Halftime()
  {
  }

  static Halftime()
  {
  }

  public override void enter(MatchStateMachine p_stateMachine)
  {
    p_stateMachine.model.awayTeam.controller.changeState(TeamHuddle.instance());
    p_stateMachine.model.homeTeam.controller.changeState(TeamHuddle.instance());
    p_stateMachine.model.ball.controller.changeState(Wait.instance());
    p_stateMachine.model.timeBar.fill();
    base.enter(p_stateMachine);
  }

  public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
  }

  public override bool handleMessage(GameMessage p_msg, MatchStateMachine p_stateMachine)
  {
    bool handled = false;
    int messageType = p_msg.type;
    if (messageType == MatchMessage.MATCH_RESUME)
    {
      // No tip-off runs here, because SecondPeriod sets the period to 2 and prepares the match
      // itself.
      p_stateMachine.changeState(SecondPeriod.instance());
      handled = true;
    }
    return handled;
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new Halftime();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }
}
