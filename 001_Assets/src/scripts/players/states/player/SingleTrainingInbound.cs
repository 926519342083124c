/*
 * Inbound state for a single-player drill. A player holding the ball steers to the location of the
 * drill tracker's current circle, and once within 1 unit switches to dribbling idle toward the
 * basket. If that circle is still in progress on arrival, try-again feedback is shown first. A
 * player without the ball waits in IdleForBall. execute is empty.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class SingleTrainingInbound : PlayerStateBase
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
            Match match = player.match;
            DrillCircle circle = match.drillTracker.current;
            player.steeringTarget = circle.location;
            if (player.atTarget(1.0d))
            {
                // Feedback is optional; the switch to DribbleIdleToBasket happens whether or not
                // the circle is in progress.
                if (circle.inProgress())
                {
                    match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_TRYAGAIN, false);
                }
                player.actionController.changeState(DribbleIdleToBasket.instance());
            }
            else
            {
                // Not yet inside the circle, so the player keeps moving with the ball.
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
        var handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
