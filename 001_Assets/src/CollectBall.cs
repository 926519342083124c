/*
 * Sends a player after a loose ball. Each tick the steering target is reset to the ball's
 * location. The player runs while far away and stands idle when within 16 units but not at ball
 * height. Once both range and height match, the player takes ownership and reports finished. An
 * INSTANT_MOVE message teleports player and ball to the player's home location.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CollectBall : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steeringTarget = player.match.ball.location;
        player.startAnimation(AnimationNames.RUN, null, true, false, true);
        player.steering.arriveOn();
        player.throwInSpeed();
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        if (player.atBall(16) && player.atBallHeight())
        {
            player.match.ball.owner = player;
            // finished only informs the controller; this state makes no state change itself.
            p_stateMachine.finished();
        }
        else
        {
            // In range but not at ball height: wait idle with arrive steering off instead of
            // running.
            if (player.atBall(16))
            {
                player.startAnimation(AnimationNames.IDLE, null, true, false, true);
                player.steering.arriveOff();
            }
            else
            {
                player.startAnimation(AnimationNames.RUN, null, true, false, true);
                player.steering.arriveOn();
            }

            // Retargeted every tick so the chase follows a moving ball.
            player.steeringTarget = player.match.ball.location;
        }
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steering.arriveOff();
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        bool retVal = true;
        if (retVal == true)
        {
            int message = p_msg.type;
            if (message == AnimationMessage.PASS_BALL_STATE)
            {
                retVal = false;
            }
            else if (message == AnimationMessage.SHOOT_BALL_STATE)
            {
                retVal = false;
            }
            else if (message == AnimationMessage.DUNK_BALL_STATE)
            {
                retVal = false;
            }
            else if (message == AnimationMessage.BLOCK_BALL_STATE)
            {
                retVal = false;
            }
            else if (message == AnimationMessage.STEAL_BALL_STATE)
            {
                retVal = false;
            }
            else if (message == AnimationMessage.INSTANT_MOVE)
            {
                Player player = p_stateMachine.player;
                // Player and ball land on the same homeLocation, putting the ball in range for the
                // next execute.
                player.position2D.copy(player.homeLocation);
                player.match.ball.location.copy(player.homeLocation);
                retVal = false;
            }
        }

        // false for the handled types above, true for any other.
        return retVal;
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
            s_instance = new CollectBall();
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
