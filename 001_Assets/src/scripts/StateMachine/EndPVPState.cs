/*
 * Reports the end of a PVP match to the server and moves on to the reward state. enter signs the
 * match time into apiData's matchState, works out how many boosts were used since setOldBoost
 * recorded a count, and sends the table through endPvp. An exception in enter goes straight to
 * GOTO_MATCHREWARD. confirmEnd stores the reply status in m_status, which update checks to dispose
 * the loading screen. It clears the user's revengeMatchId after every reply.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class EndPVPState : GameAPIState
{
    private Array m_cards;
    private Game m_game;
    private int m_status;
    /// <summary>
    /// Static so setOldBoost can record the boost count before this state is entered; the value
    /// stays until the next setOldBoost call.
    /// </summary>
    private static int s_oldBoost;
    private bool m_isForfeit;

    public EndPVPState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        try
        {
            base.enter(p_gameController);
            m_game = p_gameController.game;
            (m_game.user as User).deck.newCards.Clear();
            m_status = 999999;
            Hashtable hashData = BaseService.apiData;
            Hashtable matchState = hashData["matchState"] as Hashtable;
            Match l_match = m_game.getMatch();
            matchState["matchTime"] = MD5Util.GetSign(l_match.matchTime);
            // Boosts used equals the stored old count minus the current count, floored at 0. With
            // s_oldBoost 5 and 3 left the request carries "2"; if boosts rose to 7 it carries "0".
            int useBoost = EndPVPState.s_oldBoost - ((User)m_game.user).boosts;
            if (useBoost < 0)
                useBoost = 0;
            // Concatenating with string.Empty sends the count as text.
            matchState["useBoost"] = string.Empty + useBoost;
            ServiceLayer.getService().endPvp(hashData, new StringCallback(confirmEnd));
        }
        catch (System.Exception e1)
        {
            m_game.handleMessage(0, GameState.GOTO_MATCHREWARD);
        }
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);

        if (m_status == ServiceLayer.SERVER_SUCCESS)
        {
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        if (null != m_cards)
        {
            m_cards.Clear();
        }
        m_cards = null;

    }

    private void confirmEnd(string jsonCode)
    {
        Hashtable result = MiniJSON.MiniJSON.jsonDecode(jsonCode) as Hashtable;
        Hashtable jsonResponse = result["jsonResponse"] as Hashtable;
        Hashtable response = jsonResponse["response"] as Hashtable;
        int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
        m_status = statusCode;
        // Every status except -1 stores the response and goes to the reward state. Only -1 shows
        // the connection error popup on the error layer and disposes the loading screen.
        if (statusCode != -1)
        {
            m_game.getMatch().endMatchVo = response;
            m_game.handleMessage(0, GameState.GOTO_MATCHREWARD);
        }
        else
        {
            ErrorPopup popup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_LABEL_CONNERROR"), true);
            popup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
            m_game.getUI().errorLayer.addElement(popup);
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
        // This runs after both branches, so the revenge match id is cleared whatever the status.
        m_game.user.revengeMatchId = null;

    }

    /// <summary>
    /// Must be called before the state is entered for useBoost to reflect this match.
    /// </summary>
    public static void setOldBoost(int p_oldBoost)
    {
        s_oldBoost = p_oldBoost;
    }


}
