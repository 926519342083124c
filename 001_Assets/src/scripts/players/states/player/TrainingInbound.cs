/*
 * Inbound during team training. A player holding the ball moves to 40% of court width plus 2 on
 * the centre line. Once within 1 unit of that spot, the player passes to the court player at index
 * 0 if that player is interruptible and within 2 units of its own target; otherwise the player
 * holds a dribble-idle animation. A player without the ball collects it. Entry shows clearing-ball
 * feedback while the ball is still falling from the goal, in a field-goal attempt or being dunked.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class TrainingInbound : PlayerStateBase
{
    [NonSerialized] public static string name = "TRAINING_INBOUND_STATE";

    public override void enter(PlayerStateMachine p_stateMachine)
    {
        // The action is chosen before the ball check, so the feedback does not delay the first
        // move.
        this.chooseNewAction(p_stateMachine);

        Player player = p_stateMachine.player;
        Ball ball = player.match.ball;
        if(ball.isFallingFromGoal() || ball.isFieldGoalAttemptActive() || ball.isDunking()){
            // The last argument is the team's human flag.
            player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_CLEARINGBALL, player.team.isHuman);
        }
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
            // Writes into the existing steering target vector in place rather than assigning a new
            // one.
            player.steeringTarget.x = Court.COURT_WIDTH * 0.4f + 2;
            player.steeringTarget.y = Court.COURT_HEIGHT * 0.5f;
            if (player.atTarget((double)1))
            {
                Player point_guard = player.team.courtPlayers[0];
                if (RuntimeServices.ToBool(point_guard.actionController.state.isInteruptable) && point_guard.atTarget((double)2))
                {
                    player.team.receiver = point_guard;
                    player.actionController.changeState(Pass.instance());
                }
                else
                {
                    // The pass waits until the receiver is ready; since execute is empty, the pass
                    // is retried only when chooseNewAction is called again.
                    player.startAnimation(AnimationNames.DRIBBLE_IDLE, null, true, true, true);
                }
            }
            else
            {
                player.actionController.changeState(ChangePositionWithBall.instance());
            }
        }
        else
        {
            player.actionController.changeState(CollectBall.instance());
        }
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        bool handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
