/*
 * Sends the player in a single-player training drill back to a fixed spot at 5% of court width on
 * the centre line. Once the player is within 1 unit of that spot, the player looks at the ball and
 * idles. Otherwise the player moves there, either at once or after the current action ends.
 * execute is empty, so the decision is made only in enter or in calls to chooseNewAction.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class SingleTrainingBackHome : PlayerStateBase
{
    public override void enter(PlayerStateMachine p_stateMachine)
    {
        this.chooseNewAction(p_stateMachine);
    }

    public override void execute(PlayerStateMachine p_stateMachine, double p_alpha)
    {
    }

    public override void exit(PlayerStateMachine p_stateMachine)
    {
    }

    public override string rulesFileName()
    {
        return String.Empty;
    }

    public override void chooseNewAction(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        // The player's cache vector is reused as the target and written in place before it is
        // assigned.
        Vector2D steeringTarget = player.cache;
        steeringTarget.x = Court.COURT_WIDTH * 0.05f;
        steeringTarget.y = Court.COURT_HEIGHT * 0.5f;
        player.steeringTarget = steeringTarget;
        if (player.atTarget((double)1))
        {
            player.setProperty("LOOK_AT_TARGET", player.match.ball.location);
            player.actionController.changeState(IdleAction.instance());
        }
        else if (RuntimeServices.ToBool(player.actionController.state.isInteruptable))
        {
            player.actionController.changeState(ChangePosition.instance());
        }
        else
        {
            player.actionController.nextState = ChangePosition.instance();
        }
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        bool handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
