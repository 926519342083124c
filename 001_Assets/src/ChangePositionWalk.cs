/*
 * Walks a player at walking speed, with a speed-matched walking animation, to the steering target
 * the player already has. On arrival the team is told, the state drops to IdleAction and the
 * controller is told the action finished.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ChangePositionWalk : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.startAnimation(AnimationNames.WALKING, null, true, false, true);
        player.walkSpeed();
        // Speed matching and arrive steering stay on until exit.
        player.animationMatchSpeed = true;
        player.steering.arriveOn();
        player.height = 0;
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        if (player.atTarget())
        {
            player.team.playerArrived(player.position);
            // Switched before finished, so the idle state is in force when the controller is told.
            p_stateMachine.changeState(IdleAction.instance());
            p_stateMachine.finished();
        }
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steering.arriveOff();
        player.animationMatchSpeed = false;
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        // Ignores only PASS_BALL_STATE and CHANGE_POSITION by returning false for them.
        return p_msg.type != AnimationMessage.PASS_BALL_STATE && p_msg.type != AnimationMessage.CHANGE_POSITION;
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
            s_instance = new ChangePositionWalk();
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
