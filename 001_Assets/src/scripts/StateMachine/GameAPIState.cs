/*
 * Serves as the base for states that wait on a server call. It adds up frame time and, once more
 * than m_waitTime has passed, adds one LoadingScreen to the UI over layer unless an "errorPopup"
 * over-screen is showing. enter resets the timer and the threshold. Subclasses dispose the screen
 * when their call completes; exit disposes it and clears the reference.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GameAPIState : GameState
{
    /// <summary>
    /// Default delay in the units of p_time. With p_time 100 per tick, the screen appears on the
    /// sixth update, when m_time reaches 600 and exceeds 500.
    /// </summary>
    private static int WAIT_API = 500;
    /// <summary>
    /// Passed to LoadingScreen.preventClick when the screen is built, so a subclass must set it
    /// before the threshold passes.
    /// </summary>
    protected bool m_preventClick = false;
    protected float m_waitTime = WAIT_API;
    protected LoadingScreen m_loadScreen;
    protected int m_time;

    public GameAPIState()
    {

    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_time = 0;
        m_waitTime = WAIT_API;
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        m_time += p_time;
        if (m_time > m_waitTime)
        {
            // The null check keeps to one loading screen per entry; a subclass that disposes the
            // screen without nulling it also stops a new one from being made.
            if (null == m_loadScreen)
            {
                UILayer ui = p_gameController.game.getUI();
                // While an error popup is over the UI, no loading screen is added, and the check
                // repeats on each later tick.
                if (!hasErrorPopup(ui))
                {
                    m_loadScreen = new LoadingScreen();
                    m_loadScreen.alpha = 0;
                    m_loadScreen.preventClick(m_preventClick);
                    m_loadScreen.fadeIn();
                    ui.overLayer.addElement(m_loadScreen);
                }
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        if (null != m_loadScreen)
            m_loadScreen.dispose();

        // Nulling lets a later enter of the same instance build a new loading screen.
        m_loadScreen = null;
    }

    public virtual bool hasErrorPopup(UILayer p_ui)
    {
        bool b_hasError = false;
        UIContainer container = p_ui.findOverScreenByName("errorPopup");
        if (null != container)
            b_hasError = true;

        return b_hasError;
    }
}
