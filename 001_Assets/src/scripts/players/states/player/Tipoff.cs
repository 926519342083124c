/*
 * Tip-off setup: on entry the player steers home, looks at the fixed court point (47, 25), is put
 * back on the ground with height 0 and starts the idle animation, then either moves home or idles
 * depending on whether the player is already there. Apart from rulesFileName, only enter is
 * overridden.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Tipoff : PlayerStateBase
{
    [NonSerialized] public static string name = "TIPOFF_STATE";


    public override string rulesFileName()
    {
        return "tipoff";
    }

    //Called when the state is entered
    public sealed override void enter(PlayerStateMachine p_stateMachine)
    {
        Player player = p_stateMachine.player;
        player.steeringTarget = player.homeLocation;
        Vector2D lookAtTarget = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
        lookAtTarget.x = 47;
        lookAtTarget.y = 25;
        player.height = (double)0;
        player.startAnimation(AnimationNames.IDLE, null, true, false, false);
        if (!player.atTarget())
        {
            player.actionController.changeState(ChangePosition.instance());
        }
        else
        {
            player.actionController.changeState(IdleAction.instance());
        }
    }
}
