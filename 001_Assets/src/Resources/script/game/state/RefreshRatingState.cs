/*
 * A pass-through step in the state chain. Each update asks the controller for the state queued
 * under REFRESH_RATING and changes to it as soon as one is returned, staying put until then.
 */
using System;

[Serializable]
public class RefreshRatingState : GameState
{
    public RefreshRatingState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        Game game = p_gameController.game;
        User user = game.user;
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string text = p_gameController.takeState(GameState.REFRESH_RATING);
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
