/*
 * Drives a player through an alley-oop dunk. enter plots a straight path from the player's spot to
 * a point short of the opposing basket, plus a launch speed that reaches the target height. Each
 * execute places the player on that path and arc from the ALLEY_OOP_PRE animation's progress. On
 * FINISHED the dunk is recorded and shot, and the state moves to TomahawkHang, if a player on the
 * same team owns the ball or the ball is in an alley-oop. Otherwise the controller is told the
 * action ended.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Alleyoop : ActionState
{
    private static ActionState s_instance;
    /// <summary>
    /// The dunk point stops this far short of the basket, measured along the line from the start
    /// spot.
    /// </summary>
    private static double DISTANCE_FOR_DUNK = 3.1f;
    private static double FEET_UNDER_BASKET = 8.1f;
    /// <summary>
    /// Length of the rising arc, in the same units as alphaForAnimation; earlier parts of the
    /// animation keep the player on the floor.
    /// </summary>
    private static double TIME_IN_FREEFALL = 30;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        PriorityQueue cue = new PriorityQueue();
        cue.enqueue(new FinishedCommand(player.id));
        player.startAnimation(AnimationNames.ALLEY_OOP_PRE, cue, false, false, true);
        player.startLocation = player.position2D;
        Vector2D tempVector = player.m_vector;
        double distance = 0;
        // Target = start + (|basket − start| − 3.1) along the unit direction; e.g. a basket 10
        // units away puts the target 6.9 units from the start.
        tempVector.copy(player.team.opposingBasket.location);
        tempVector.decrementBy(player.startLocation);
        distance = tempVector.length;
        tempVector.normalize();
        tempVector.scaleBy((float)(distance - DISTANCE_FOR_DUNK));
        tempVector.incrementBy(player.startLocation);
        player.targetLocation = tempVector;
        player.height = 0;
        // At full animation progress the player ends at exactly this height.
        player.targetHeight = player.team.opposingBasket.height - FEET_UNDER_BASKET;
        calculateInitialVelocity(p_stateMachine);
        p_stateMachine.nextState = IdleAction.instance();
        player.skills.useAlleyoop();
        player.setIsDunking(true);
        player.setIsShooting(true);
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        ((MovingEntity) player).rotateHeadingTowardsTarget(player.team.opposingBasket.location, p_alpha);
        setExpectedHeight(p_stateMachine);
        setExpectedLocation(p_stateMachine);
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        p_stateMachine.player.setIsDunking(false);
        p_stateMachine.player.setIsShooting(false);
    }

    public virtual void setExpectedHeight(ActionStateMachine p_stateMachine)
    {
        setExpectedHeight(p_stateMachine, false);
    }

    public virtual void setExpectedHeight(ActionStateMachine p_stateMachine, bool p_max)
    {
        Player player = p_stateMachine.player;
        double alphas = GameSettings.instance().alphaForAnimation(AnimationNames.ALLEY_OOP_PRE);
        double percentage = p_stateMachine.player.animation.percentageComplete;
        if (p_max)
        {
            percentage = 1f;
        }

        // Progress becomes elapsed alphas, then is shifted so height stays 0 until the last
        // TIME_IN_FREEFALL alphas, after which h = 0.5·g·t² + v0·t applies.
        double p_expectedTime = percentage * alphas;
        p_expectedTime = mapToAirTime(p_expectedTime, alphas);
        double gravity = GameSettings.instance().getGravity();
        double height = 0.5f * gravity * p_expectedTime * p_expectedTime + player.initialVerticalVelocity * p_expectedTime;
        player.height = height;
    }

    /// <summary>
    /// Returns how far p_time is into the last TIME_IN_FREEFALL alphas, or 0 before that; e.g. 50
    /// alphas gives hangTime 20, so 35 maps to 15 and 10 to 0. At full progress the result is
    /// always TIME_IN_FREEFALL.
    /// </summary>
    public virtual double mapToAirTime(double p_time, double p_animationAlphas)
    {
        double hangTime = default(double);
        double result = default(double);
        hangTime = p_animationAlphas - TIME_IN_FREEFALL;
        if (hangTime <= p_time)
        {
            result = p_time - hangTime;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    public virtual void calculateInitialVelocity(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        double gravity = GameSettings.instance().getGravity();
        double time = TIME_IN_FREEFALL;
        // Solves h(t) = 0.5·g·t² + v0·t for v0 so h equals targetHeight at t = TIME_IN_FREEFALL,
        // the time mapToAirTime returns at full progress.
        player.initialVerticalVelocity = (player.targetHeight - gravity * time * time * 0.5f) / time;
    }

    public virtual void setExpectedLocation(ActionStateMachine p_stateMachine)
    {
        setExpectedLocation(p_stateMachine, false);
    }

    /// <summary>
    /// Linear interpolation from startLocation toward targetLocation by animation progress; e.g.
    /// 40% of a 6.9-unit path is 2.76 units out. p_max forces the end point.
    /// </summary>
    public virtual void setExpectedLocation(ActionStateMachine p_stateMachine, bool p_max)
    {
        Player player = p_stateMachine.player;
        Vector2D start = player.startLocation;
        double percentage = player.animation.percentageComplete;
        if (p_max)
        {
            percentage = 1f;
        }

        Vector2D expectedPosition = player.m_vector;
        expectedPosition.copy(player.targetLocation);
        expectedPosition.decrementBy(start);
        double distance = expectedPosition.length;
        expectedPosition.normalize();
        expectedPosition.scaleBy((float)(distance * percentage));
        expectedPosition.incrementBy(start);
        player.position2D.copy(expectedPosition);
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        bool retVal = true;
        int message = p_msg.type;
        if (message == AnimationMessage.JUMP_BALL)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.PASS_BALL_STATE)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.DUNK_BALL_STATE)
        {
            retVal = false;
        }
        else if (message == AnimationMessage.FINISHED)
        {
            Player player = p_stateMachine.player;
            // Dunks when a player on the same team owns the ball or the ball is in an alley-oop
            // pass or waiting for one; otherwise the action is abandoned.
            if ((player.match.ball.owner && player.match.ball.owner.team == player.team) || (player.match.ball.isAlleyOop() || player.match.ball.isAlleyOopWait()))
            {
                bool success = ProbabilityCalculator.instance().shotSuccess(player);
                success = true;
                // Snaps the player to full height and the end of the path before the shot is
                // recorded and taken.
                setExpectedHeight(p_stateMachine, true);
                setExpectedLocation(p_stateMachine, true);
                player.team.statistics.recordFieldGoal(player, success);
                player.team.statistics.recordDunk(player, success);
                player.match.ball.owner = player;
                player.match.ball.shoot(success, Ball.DUNK_SHOT);
                player.team.ballShot();
                p_stateMachine.changeState(TomahawkHang.instance());
            }
            else
            {
                p_stateMachine.finished();
            }

            retVal = false;
        }
        else if (message == AnimationMessage.CHANGE_POSITION)
        {
            // Movement requests only set the successor; the dunk is not cut short.
            p_stateMachine.nextState = ChangePosition.instance();
            retVal = false;
        }
        else if (message == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION)
        {
            p_stateMachine.nextState = ManToManChangePosition.instance();
            retVal = false;
        }
        else if (message == AnimationMessage.REBOUND_STATE)
        {
            retVal = false;
        }

        // Returns false for each message type listed above and true for any other.
        return retVal;
    }

    public static ActionState instance()
    {
        if (null == s_instance)
        {
            s_instance = new Alleyoop();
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
