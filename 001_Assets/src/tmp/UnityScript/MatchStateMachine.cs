/*
 * Drives a match through MatchState objects. The constructor enters Initialize, update forwards
 * each tick to the current state's execute, and changeState exits the old state before entering
 * the new one. Messages go to the current state first; if it declines, the machine itself handles
 * sideline-training and match-begin.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class MatchStateMachine
{
  private Match m_match;
  private MatchState m_state;
  public MatchStateMachine(Match p_match)
  {
    m_match = p_match;
    changeState(Initialize.instance());
  }

  public virtual void release()
  {
    // Drops both references without calling exit. Update needs a current state, so it must not run
    // after this.
    m_match = null;
    m_state = null;
  }

  public virtual Match model
  {
    get
    {
      return m_match;
    }

    set
    {
      m_match = value;
    }
  }

  public virtual void update(double p_alpha)
  {
    m_state.execute(this, p_alpha);
  }

  public virtual void changeState(MatchState p_state)
  {
    if (!RuntimeServices.EqualityOperator(null, m_state))
      m_state.exit(this);
    m_state = p_state;
    if (!RuntimeServices.EqualityOperator(null, m_state))
      m_state.enter(this);
  }

  public virtual bool handleMessage(GameMessage p_msg)
  {
    bool handled = false;
    if (!RuntimeServices.EqualityOperator(null, m_state))
      handled = m_state.handleMessage(p_msg, this);
    if (!handled)
    {
      int messageType = p_msg.type;
      if (messageType == MatchMessage.TRAINING_SIDELINE)
      {
        changeState(SidelineIdle.instance());
        handled = true;
      }
      else if (messageType == MatchMessage.MATCH_BEGIN)
      {
        changeState(StartMatch.instance());
        handled = true;
      }
    }
    return handled;
  }

  public virtual MatchState state
  {
    get
    {
      return m_state;
    }
  }
}
