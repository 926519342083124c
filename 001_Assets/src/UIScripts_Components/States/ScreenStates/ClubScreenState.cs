/*
 * Screen state that wipes the current layer and then picks the screen from the user's club
 * membership. update polls takeState for a successor of SCREEN_CLUB and switches to it once one is
 * returned.
 */
using System;

[Serializable]
public class ClubScreenState : GameState
{
    private GameMain m_game;

    public ClubScreenState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        UILayer uI = p_gameController.game.getUI();
        uI.wipeCurrent();
        m_game = p_gameController.game;
        // Users not in a club get screen 64; members get screen 65.
        if (!m_game.user.hasInClub)
        {
            uI.showScreen(64);
        }
        else
        {
            uI.showScreen(65);
        }
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string str = p_gameController.takeState(GameState.SCREEN_CLUB);
        // A null result keeps the club screen for another update.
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
