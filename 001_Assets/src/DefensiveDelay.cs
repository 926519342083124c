/*
 * Sends a player three units directly away from its drive target with arrive steering. The player
 * switches to ManToManInterpose once within 1 unit of that point.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DefensiveDelay : ActionState
{
    private static ActionState s_instance;
    public virtual void enter(ActionStateMachine p_stateMachine)
    {
        DefensiveDelay self = this;
        Player player = p_stateMachine.player;
        player.startAnimation(AnimationNames.RUN, null, false, false, true);
        self.calculateBadSteeringPoint(p_stateMachine);
        player.height = 0;
        player.steering.arriveOn();
    }

    /// <summary>
    /// Target = position − 3 × unit(driveTarget − position); e.g. at (0,0) with drive target (10,0)
    /// the target is (−3,0).
    /// </summary>
    private void calculateBadSteeringPoint(ActionStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        // cache is the player's scratch vector and is overwritten here.
        Vector2D cache = player.cache;
        cache.copy(player.driveTarget);
        cache.decrementBy(player.position2D);
        cache.normalize();
        cache.scaleBy(-3);
        cache.incrementBy(player.position2D);
        player.steeringTarget = cache;
    }

    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
    {
        Player player = p_stateMachine.player;
        // Within 1 unit of the backed-off point the player moves on to ManToManInterpose.
        if (player.atTarget(1))
        {
            p_stateMachine.changeState(ManToManInterpose.instance());
        }
    }

    public virtual void exit(ActionStateMachine p_stateMachine)
    {
        p_stateMachine.player.steering.arriveOff();
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
    {
        return true;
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
            s_instance = new DefensiveDelay();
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
