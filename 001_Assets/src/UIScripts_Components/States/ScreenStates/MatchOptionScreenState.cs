/*
 * Hides the match UI, then shows the match option window; update and exit are inherited.
 */
using System;

[Serializable]
public class MatchOptionScreenState : GameState
{
    public MatchOptionScreenState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        UILayer uI = p_gameController.game.getUI();
        uI.hideMatchUI();
        uI.showMatchOptionWindow();
    }
}
