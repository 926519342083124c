/*
 * Shows an EnhanceErrorPopup for too few diamonds with showScreenOver(7), logs the entry, sets the
 * message key, title and store category 10, and stores the popup so exit can dispose it. update
 * adds nothing to the base step, so any change out of this state comes from a changeState call
 * elsewhere.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NotEnoughDiamondsState : GameState
{
    private GameMain m_game;

    private EnhanceErrorPopup m_screen;

    public NotEnoughDiamondsState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        Debug.Log("NotEnoughDiamondsState");
        base.enter(p_gameController);
        m_game = p_gameController.game;
        UILayer uI = p_gameController.game.getUI();
        string str = Localization.getString("TXT_ERROR_NODIMONDS");
        EnhanceErrorPopup enhanceErrorPopup = (m_game.getUI().showScreenOver(7) as EnhanceErrorPopup);
        // The key is passed to setMessage, not the localized text, along with one empty argument
        // string.
        enhanceErrorPopup.setMessage("TXT_ERROR_NODIMONDS", (UnityScript.Lang.Array)(new string[] { string.Empty }));
        // The title uses the same key as the coin popup.
        enhanceErrorPopup.setTitle(Localization.getString("TXT_TITLE_ERRORNOCOINS"));
        enhanceErrorPopup.storeCategory = (object)10;
        m_screen = enhanceErrorPopup;
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        // The guard handles an exit after a failed enter. Nulling the field afterwards keeps a
        // second exit from disposing the popup twice.
        if (null != m_screen)
        {
            m_screen.dispose();
        }
        m_screen = null;
    }
}
