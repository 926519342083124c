/*
 * Registers two links with the controller on entry, REFRESH_SELL to GET_DECK and GET_DECK to
 * SCREEN_SELL. Each update then changes to whatever state takeState returns for REFRESH_SELL and
 * waits while it returns null.
 */
using System;

[Serializable]
public class RefreshSell : GameState
{
    public RefreshSell()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        p_gameController.connectState(GameState.REFRESH_SELL, GameState.GET_DECK);
        p_gameController.connectState(GameState.GET_DECK, GameState.SCREEN_SELL);
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string text = p_gameController.takeState(GameState.REFRESH_SELL);
        if (null != text)
        {
            p_gameController.changeState(text);
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }
}
