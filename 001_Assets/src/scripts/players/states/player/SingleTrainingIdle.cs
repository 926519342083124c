/*
 * Drives a player idling in a single-player training drill. A player holding the ball moves to a
 * spot at 22% of court width on the centre line. Once within 1 unit of it, the match shows the
 * select-location feedback and the player switches to dribbling idle toward the basket. A player
 * without the ball waits in IdleForBall, and execute does nothing, so every decision happens in
 * enter or chooseNewAction.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SingleTrainingIdle : PlayerStateBase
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
        if (player.hasBall())
        {
            Match match = player.team.match;
            // The player's cache vector is overwritten and used as the steering target.
            Vector2D steeringTarget = player.cache;
            steeringTarget.x = Court.COURT_WIDTH * 0.22f;
            steeringTarget.y = Court.COURT_HEIGHT * 0.5f;
            player.steeringTarget = steeringTarget;
            if (player.atTarget((double)1))
            {
                match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_SELECTLOCATION, false);
                player.actionController.changeState(DribbleIdleToBasket.instance());
            }
            else
            {
                // Not yet at the spot, so the player keeps moving with the ball and has to
                // re-decide later.
                player.actionController.changeState(ChangePositionWithBall.instance());
            }
        }
        else
        {
            player.actionController.changeState(IdleForBall.instance());
        }
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        bool handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
