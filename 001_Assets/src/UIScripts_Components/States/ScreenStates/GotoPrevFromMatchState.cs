/*
 * Transition state that links GOTO_PREV_FROM_MATCH to UNLOAD3D_STATE, then to UNLOADASSETS_STATE,
 * then to the state name held in user.startMatchState. That name is read when the state is
 * entered. update takes the first link, which starts the chain back.
 */
using System;

[Serializable]
public class GotoPrevFromMatchState : GameState
{
    public GotoPrevFromMatchState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        p_gameController.connectState(GameState.GOTO_PREV_FROM_MATCH, GameState.UNLOAD3D_STATE);
        p_gameController.connectState(GameState.UNLOAD3D_STATE, GameState.UNLOADASSETS_STATE);
        p_gameController.connectState(GameState.UNLOADASSETS_STATE, p_gameController.game.user.startMatchState);
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string str = p_gameController.takeState(GameState.GOTO_PREV_FROM_MATCH);
        if (null != str)
        {
            p_gameController.changeState(str);
        }
    }
}
