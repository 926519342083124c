/*
 * Handles the player taking a throw-in. On entry the ball's throw-in point becomes the player's
 * home location and the pause counters reset. execute accumulates time only while the player is
 * idle, and turns the look-at target toward the nearest teammate on every tick. With the ball at
 * home, the player holds idle and turns toward the court until the accumulated pause reaches
 * PAUSE_ALPHA or the match allows instant throw-ins, then passes to the closest teammate.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Throwin : PlayerStateBase
{
    [NonSerialized] public static string name = "THROWIN_STATE";
    /// <summary>
    /// Idle time, summed from alpha values, required before passing; e.g. an alpha of 0.5 per idle
    /// tick needs 20 ticks.
    /// </summary>
    [NonSerialized] public static double PAUSE_ALPHA = 10;
    /// <summary>
    /// Set when entry found a non-interruptible action; the first decision is then deferred to
    /// execute.
    /// </summary>
    private bool m_wait = false;
    private double m_pause = 0;
    /// <summary>
    /// Last idle alpha, reused as the turn step in chooseNewAction.
    /// </summary>
    private double m_lastAlpha = 0;

    public override string rulesFileName()
    {
        return "throwin";
    }

    public override void enter(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        Ball ball = player.match.ball;
        p_stateMachine.player.match.ball.calculateThrowInPoint();
        player.homeLocation = ball.throwInLocation;
        m_pause = 0;
        m_lastAlpha = 0;
        if (RuntimeServices.ToBool(player.actionController.state.isInteruptable))
        {
            chooseNewAction(p_stateMachine);        // Start executing state
        }
        else
        {
            m_wait = true;
        }
    }

    public override void execute(PlayerStateMachine p_stateMachine, double p_alpha)
    {
        if (p_stateMachine.player.isIdle())
        {
            m_pause += p_alpha;
            m_lastAlpha = p_alpha;
        }
        // Runs the deferred first decision once the current action becomes interruptible, then
        // clears the flag so it does not repeat.
        if (RuntimeServices.EqualityOperator(p_stateMachine.player.actionController.state.isInteruptable, (object)true) && m_wait)
        {
            chooseNewAction(p_stateMachine);
            m_wait = false;
        }
        Player player = p_stateMachine.player;
        // The LOOK_AT_TARGET vector is updated in place with the nearest teammate's position.
        Vector2D lookAtTarget = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
        Player closestPlayer = player.team.closestPlayerToPlayer(player);
        lookAtTarget.copy(closestPlayer.position2D);
    }

    public override void exit(PlayerStateMachine p_stateMachine)
    {
    }

    public override void chooseNewAction(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        if (player.hasBall())
        {
            player.steeringTarget = player.homeLocation;
            if (player.atTarget((double)1))
            {
                if (m_pause < PAUSE_ALPHA && !player.match.instantThrowin)
                {
                    // Faces a point with home's x and y = 25 while waiting; the cache vector is
                    // reused for it.
                    Vector2D cache = player.cache;
                    player.animation.defineAnimation(AnimationNames.IDLE, true, null);
                    cache.copy(player.homeLocation);
                    cache.y = 25;
                    player.rotateHeadingTowardsTarget(cache, m_lastAlpha);
                }
                else
                {
                    // The closest teammate becomes the team's receiver before the Pass state
                    // starts.
                    player.team.receiver = player.team.closestPlayerToPlayer(player);
                    player.actionController.changeState(Pass.instance());
                }
            }
            else
            {
                player.actionController.changeState(ChangePositionWithBall.instance());
            }
        }
        else
        {
            // Without the ball, the thrower goes to collect it.
            player.actionController.changeState(CollectBall.instance());
        }
    }

    public override bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
    {
        var handled = true;

        handled = p_stateMachine.player.actionController.handleMessage(p_msg);

        return handled;
    }
}
