/*
 * Starting state that MatchStateMachine enters on construction. It does nothing per tick and
 * reacts only to a sideline-training message, leaving other messages such as MATCH_BEGIN to the
 * state machine's fallbacks.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Initialize : MatchState
{
  [NonSerialized]
  private static MatchState s_instance = null;
  public Initialize()
  {
  }

  static Initialize()
  {
  }

  public override void enter(MatchStateMachine p_stateMachine)
  {
  }

  public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new Initialize();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }

  public override bool handleMessage(GameMessage p_msg, MatchStateMachine p_stateMachine)
  {
    bool handled = false;
    int messageType = p_msg.type;
    if (messageType == MatchMessage.TRAINING_SIDELINE)
    {
      p_stateMachine.changeState(SidelineIdle.instance());
      // Assigned after changeState, so SidelineIdle's enter still sees the previous training
      // state. The machine's own fallback for this message does not set it.
      p_stateMachine.model.trainingState = Match.OTHER_TRAINING;
      handled = true;
    }
    return handled;
  }
}
