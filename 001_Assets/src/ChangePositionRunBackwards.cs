/*
 * Runs a player backwards at normal speed toward the steering target while facing the
 * LOOK_AT_TARGET point. The player turns into a forward ChangePosition once no closer to their own
 * basket than the ball is along x. Arrival notifies the team, switches to IdleAction and reports
 * finished.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ChangePositionRunBackwards : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.startAnimation(AnimationNames.RUNNING_BACKWARDS, null, true, false, true);
        player.normalSpeed();
        player.animationMatchSpeed = true;
        player.steering.arriveOn();
        player.height = 0;
        player.useFacing = true;
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        player.face(player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D, p_alpha);
        if (player.atTarget())
        {
            player.team.playerArrived(player.position);
            p_stateMachine.changeState(IdleAction.instance());
            p_stateMachine.finished();
        }
        else
        {
            Basket basket = player.team.teamBasket;
            // The ball's distance from the team basket counts only the x axis.
            float distance = player.match.ball.location.x - basket.location.x;
            distance = Mathf.Abs(distance);
            // Switches to running forward when the player's heuristic distance is not below the
            // ball's; e.g. with the ball 20 away and the player 25 away, 25 < 20 is false, so the
            // switch happens.
            if (!(player.distanceToGoalHeuristic(basket) < distance))
            {
                player.actionController.changeState(ChangePosition.instance());
            }
        }
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steering.arriveOff();
        player.animationMatchSpeed = false;
        // After facing mode ends, the heading takes the last facing so the player keeps looking
        // that way.
        player.useFacing = false;
        ((MovingEntity) player).heading.copy(player.facing);
        ((MovingEntity) player).setHeading(((MovingEntity) player).heading);
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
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
            s_instance = new ChangePositionRunBackwards();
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
