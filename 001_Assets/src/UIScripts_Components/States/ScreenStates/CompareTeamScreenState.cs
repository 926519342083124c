/*
 * Screen state that wipes the current layer and shows screen 38. It casts the result to
 * CompareTeamScreen, but does nothing further with it. update moves on once takeState returns a
 * successor for SCREEN_COMPARETEAM.
 */
using System;

[Serializable]
public class CompareTeamScreenState : GameState
{
    public CompareTeamScreenState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        UILayer uI = p_gameController.game.getUI();
        uI.wipeCurrent();
        CompareTeamScreen compareTeamScreen = uI.showScreen(38) as CompareTeamScreen;
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string str = p_gameController.takeState(GameState.SCREEN_COMPARETEAM);
        if (null != str)
        {
            p_gameController.changeState(str);
        }
    }
}
