/*
 * Removes the player from their club and routes them onward. enter sends the quit request with the
 * user id. The callback shows a popup that depends on the status code, and update then moves to
 * the state queued for QUIT_CLUB and removes the loading screen. The popup buttons send their own
 * GOTO messages through the game later, when they are pressed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class QuitClubState : GameAPIState
{
    private Game m_game;

    private bool m_callFinished;

    private HttpRequest m_call;

    public QuitClubState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        QuitClubState quitClubState = this;
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        quitClubState.quitClub();
    }

    private void quitClub()
    {
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        m_call = ServiceLayer.getService().quitClub(hashtable, new QuitClubCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.QUIT_CLUB);
            if (null != text)
            {
                p_gameController.changeState(text);
            }
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        if (m_call != null)
        {
            m_call.dispose();
        }
        base.exit(p_gameController);
        m_game = null;
    }

    private void onCallFinish(string p_string = null)
    {
        Hashtable obj = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable = obj[(object)"jsonResponse"] as Hashtable;
        bool flag = false;
        if (null != hashtable[(object)"response"])
        {
            flag = bool.Parse(hashtable[(object)"response"].ToString());
        }
        int @int = UnityBuiltins.parseInt(hashtable[(object)"statusCode"].ToString());
        InfoPopup infoPopup = null;
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            // On success the user is marked as out of the club, and the popup's callback sends
            // GOTO_CLUB.
            infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
            infoPopup.setContent(Localization.getString("TXT_LABEL_QUIT_SUCCESS"));
            m_game.user.hasInClub = false;
            infoPopup.addCallback(new BasePopupCallback(() =>
            {
                 m_game.handleMessage(0, GameState.GOTO_CLUB);
            }));
            m_callFinished = true;
        }
        // Status 13003 ends the state without a popup.
        if (@int == 13003)
        {
            m_callFinished = true;
        }
        // Status 13019 shows an icon-less popup whose text comes from Localization.getString with
        // the literal as its key, and its callback sends GOTO_STADIUM. hasInClub is not changed on
        // this path.
        if (@int == 13019)
        {
            infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("您已被踢出球会"));
            infoPopup.addCallback(new BasePopupCallback(() =>
            {
                 m_game.handleMessage(0, GameState.GOTO_STADIUM);
            }));
            m_callFinished = true;
        }
        // Raised for every status, so update leaves after any reply, including replies that show
        // no popup.
        m_callFinished = true;
    }
}
