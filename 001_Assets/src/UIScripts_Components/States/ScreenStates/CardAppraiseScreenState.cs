/*
 * Screen state that wipes both the current and over layers, then shows screen 58. update polls
 * takeState for a successor of SCREEN_CARDAPPRAISE and switches to it once one is returned.
 */
using System;

[Serializable]
public class CardAppraiseScreenState : GameState
{
    public CardAppraiseScreenState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        UILayer uI = p_gameController.game.getUI();
        uI.wipeCurrent();
        uI.wipeOver();
        uI.showScreen(58);
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string str = p_gameController.takeState(GameState.SCREEN_CARDAPPRAISE);
        // A null result leaves this screen up until a later update.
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
