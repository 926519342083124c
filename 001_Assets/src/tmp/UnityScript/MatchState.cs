/*
 * Base class for match states. Subclasses override enter, execute, exit and handleMessage. The
 * base enter calls every registered no-argument callback in the order they were registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class MatchState
{
  private UnityScript.Lang.Array m_listeners;
  public MatchState()
  {
    m_listeners = new UnityScript.Lang.Array();
  }

  public virtual void enter(MatchStateMachine p_stateMachine)
  {
    IEnumerator listeners = UnityRuntimeServices.GetEnumerator(m_listeners);
    while (listeners.MoveNext())
    {
      object current = listeners.Current;
      ICallable callback = current as ICallable;
      UnityRuntimeServices.Update(listeners, current);
      callback.Call(new object[0]);
    }
  }

  public virtual void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
  }

  public virtual void exit(MatchStateMachine p_stateMachine)
  {
  }

  public virtual bool handleMessage(GameMessage p_msg, MatchStateMachine p_stateMachine)
  {
    return false;
  }

  /// <summary>
  /// Duplicates are kept and each entry is called. States are shared singletons, so callbacks stay
  /// until clearCallbacks or a new instance.
  /// </summary>
  public virtual void registerCallback(ICallable p_func)
  {
    m_listeners.push(p_func);
  }

  public virtual void clearCallbacks()
  {
    // Replaces the array rather than emptying it.
    m_listeners = new UnityScript.Lang.Array();
  }
}
