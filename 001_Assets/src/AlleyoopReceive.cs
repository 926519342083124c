/*
 * Moves the team's receiver toward the receiving position and hands over to Alleyoop once the ball
 * is close enough in flight. It ends the action when the pass is no longer meant for this player.
 * It cannot be interrupted, and it swallows several state-change messages while waiting.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AlleyoopReceive : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.startAnimation(AnimationNames.RUN, null, true, false, true);
        player.steering.arriveOn();
        player.setIsDunking(true);
        // Both flags stay set until exit, including through the hand-off to Alleyoop.
        player.setIsShooting(true);
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        player.steeringTarget = player.team.receivingPosition;
        // Within 0.5 units the player stops steering and follows the ball instead.
        if (player.atTarget(0.5f))
        {
            player.steering.arriveOff();
            player.trackBall(p_alpha);
        }

        double alleyoopPreAlphas = GameSettings.instance().alphaForAnimation(AnimationNames.ALLEY_OOP_PRE);
        double ttg = player.match.ball.timeLeftInFlight();
        // Jumps once the ball's remaining flight is shorter than the ALLEY_OOP_PRE animation; e.g.
        // 40 alphas left against a 50-alpha animation triggers it.
        if (ttg < alleyoopPreAlphas && player.match.ball.passing())
        {
            p_stateMachine.changeState(Alleyoop.instance());
        }

        Ball ball = player.match.ball;
        Player passer = ball.owner;
        // Gives up when the ball has no owner, when the owner's team now names another receiver,
        // or when the owner has stopped passing and the ball is not in a pass.
        if (null == passer || passer.team.receiver != player || (null != passer && !passer.isPassing() && !ball.passing()))
        {
            p_stateMachine.finished();
        }
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steering.arriveOff();
        player.setIsDunking(false);
        player.setIsShooting(false);
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        bool retVal = true;
        int message = p_msg.type;
        if (message == AnimationMessage.PASS_BALL_STATE)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.PASS)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.CHANGE_POSITION)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.IDLE)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.REBOUND_STATE)
        {
            retVal = false;
        }

        // false for the five listed types, true for any other.
        return retVal;
    }

    public static ActionState instance()
    {
        if (null == s_instance)
        {
            s_instance = new AlleyoopReceive();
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

    public virtual object isInteruptable
    {
        get
        {
            return false;
        }
    }
}
