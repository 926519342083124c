/*
 * Transition state with no screen of its own. enter links GOTO_MATCHREWARD to UNLOAD3D_STATE,
 * UNLOAD3D_STATE to UNLOADASSETS_STATE and UNLOADASSETS_STATE to SCREEN_MATCHREWARD. update then
 * takes the first link, so the controller passes through both unload states before the match
 * reward screen.
 */
using System;

[Serializable]
public class GotoMatchRewardState : GameState
{
    public GotoMatchRewardState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        // The links are made in enter, so they exist before update's first takeState call.
        p_gameController.connectState(GameState.GOTO_MATCHREWARD, GameState.UNLOAD3D_STATE);
        p_gameController.connectState(GameState.UNLOAD3D_STATE, GameState.UNLOADASSETS_STATE);
        p_gameController.connectState(GameState.UNLOADASSETS_STATE, GameState.SCREEN_MATCHREWARD);
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string str = p_gameController.takeState(GameState.GOTO_MATCHREWARD);
        if (null != str)
        {
            p_gameController.changeState(str);
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }
}
