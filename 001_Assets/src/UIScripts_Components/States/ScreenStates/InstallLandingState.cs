/*
 * Installs the landing UI, then sets the current layer's alpha to 0. update polls takeState for a
 * successor of INSTALL_LANDING and switches to it once one is returned.
 */
using System;

[Serializable]
public class InstallLandingState : GameState
{
    public InstallLandingState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        UILayer uI = p_gameController.game.getUI();
        uI.installLandingUI();
        uI.currentLayer.alpha = (float)0;
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        string str = p_gameController.takeState(GameState.INSTALL_LANDING);
        // A null result keeps this state for another update.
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
