/*
 * Runs the passer's side of an alley-oop. enter hands the team's receiver to AlleyoopReceive and
 * starts a chest pass. The pass's PASS message launches the ball toward the team's receiving
 * position. FINISHED moves the passer to its stored successor and reports loss of possession. A
 * passer who is itself the receiver dribbles instead.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AlleyoopPass : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        Team team = player.team;
        Player receiver = team.receiver;
        // Returns right after the switch so none of the pass setup runs; Dribble.enter has already
        // run inside changeState.
        if (player == receiver)
        {
            p_stateMachine.changeState(Dribble.instance());
            return;
        }

        // The receiver's own machine is switched here, so its exit and enter run before this
        // player's animation starts.
        receiver.actionController.changeState(AlleyoopReceive.instance());
        player.steeringTarget = player.homeLocation;
        player.steering.arriveOn();
        PriorityQueue cue = new PriorityQueue();
        cue.enqueue(new PassCommand(player.id, 0.3f));
        cue.enqueue(new FinishedCommand(player.id));
        player.startAnimation(AnimationNames.CHEST_PASS, cue, false, true, true);
        // Default successor, replaced if CHANGE_POSITION or IDLE arrives before the pass finishes.
        p_stateMachine.nextState = ChangePosition.instance();
        player.setIsShooting(true);
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        ((MovingEntity) player).rotateHeadingTowardsTarget(player.team.receiver.position2D, p_alpha);
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steering.arriveOff();
        player.setIsShooting(false);
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        bool retVal = true;
        Player player = p_stateMachine.player;
        int message = p_msg.type;
        if (message == AnimationMessage.ALLEY_OOP_STATE)
        {
            // Re-enters this same instance: exit then enter run, restarting the pass from the top.
            p_stateMachine.changeState(instance());
            retVal = false;
        }
        else if (message == AnimationMessage.PASS)
        {
            // Without the ball the message is left unhandled and true is returned.
            if (player.hasBall())
            {
                // The team's dunk point is recalculated before the success roll and the pass.
                player.team.calculateDunkPoint();
                bool success = ProbabilityCalculator.instance().passSuccess(player);
                player.match.ball.pass(success, Ball.ALLEYOOP_PASS, player.team.receivingPosition);
                player.match.ball.lastPasser = player;
                player.animation.setAttached(false);
                retVal = false;
            }
        }
        else if (message == AnimationMessage.FINISHED)
        {
            // Switches state first, then reports loss of possession to the phase controller.
            p_stateMachine.changeToNextState();
            p_stateMachine.changePossessionStatus(false);
            retVal = false;
        }
        else if (message == AnimationMessage.CHANGE_POSITION)
        {
            p_stateMachine.nextState = ChangePosition.instance();
            retVal = false;
        }
        else if (message == AnimationMessage.IDLE)
        {
            p_stateMachine.nextState = IdleAction.instance();
            retVal = false;
        }

        return retVal;
    }

    public static ActionState instance()
    {
        if (null == s_instance)
        {
            s_instance = new AlleyoopPass();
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
            return true;
        }
    }
}
