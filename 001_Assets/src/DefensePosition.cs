/*
 * Starts a running animation with arrive steering on and leaves movement to the player's existing
 * steering target. exit turns arrive steering off, and every message returns true.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DefensePosition : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.startAnimation(AnimationNames.RUN, null, true);
        player.steering.arriveOn();
    }

    /// <summary>
    /// No per-tick checks, so this state never switches or finishes by itself.
    /// </summary>
    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steering.arriveOff();
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        return true;
    }

    public virtual object isInteruptable
    {
        get
        {
            return true;
        }
    }

    public static ActionState instance()
    {
        if (null == s_instance)
        {
            s_instance = new DefensePosition();
        }

        return s_instance;
    }

    public static void releaseInstance()
    {
        if (!RuntimeServices.EqualityOperator(null, s_instance))
        {
            s_instance = null;
        }
    }
}
