/*
 * Runs a player at normal speed to whatever steering target the player already has, sometimes with
 * a shoe squeak. On arrival it tells the team, drops to IdleAction and reports the action
 * finished.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ChangePosition : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.startAnimation(AnimationNames.RUN, null, true, false, true);
        // Animation speed follows movement speed until exit turns it off.
        player.animationMatchSpeed = true;
        player.normalSpeed();
        player.steering.arriveOn();
        // Forces the player to floor height.
        player.height = 0;
        // A 20% chance of a squeak, then one of three sounds by roughly equal thirds; e.g. rolls
        // of 0.1 then 0.5 play the second.
        if (UnityEngine.Random.value < 0.2f)
        {
            double chance = UnityEngine.Random.value;
            string soundName = null;
            if (chance < 0.33f)
            {
                soundName = "shoe_squeaks_01";
            }
            else if (chance < 0.66f)
            {
                soundName = "shoe_squeaks_02";
            }
            else
            {
                soundName = "shoe_squeaks_03";
            }

            SoundManager.getInstance().play(soundName, 0, 0, null, "volume");
        }
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        if (player.atTarget())
        {
            player.team.playerArrived(player.position);
            // The machine is already in IdleAction, with exit run, when the controller is told the
            // action finished.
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
        // Swallows PASS_BALL_STATE and CHANGE_POSITION by returning false; every other message
        // returns true.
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
            s_instance = new ChangePosition();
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
