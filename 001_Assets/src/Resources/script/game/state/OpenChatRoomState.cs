/*
 * Asks the server to open the chat room, then copies the returned speaking cost, speaker count and
 * club role onto the user. enter sends the request with the user id and the callback parses the
 * reply. update changes to the state queued for OPEN_CHATROOM once the callback has run. The
 * finished flag is raised whatever status comes back.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class OpenChatRoomState : GameState
{
    private Game m_game;

    private Array m_cards;

    private bool m_callFinished;

    public OpenChatRoomState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        ServiceLayer.getService().openChatRoom(hashtable, new OpenChatRoomCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.OPEN_CHATROOM);
            if (null != text)
            {
                p_gameController.changeState(text);
            }
        }
    }

    private void onCallFinish(string p_string = null)
    {
        // Set before parsing, so update moves on even when the status is not success or a later
        // line throws.
        m_callFinished = true;
        Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable2 = hashtable[(object)"jsonResponse"] as Hashtable;
        Hashtable hashtable3 = hashtable2[(object)"response"] as Hashtable;
        int @int = UnityBuiltins.parseInt(hashtable2[(object)"statusCode"].ToString());
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            // Each field is optional, and a missing key keeps the user's current value. Values go
            // through int.Parse, so a non-numeric string throws.
            if (null != hashtable3[(object)"cost"])
            {
                m_game.user.speakCostDiamond = int.Parse(hashtable3[(object)"cost"].ToString());
            }
            if (null != hashtable3[(object)"speaker"])
            {
                m_game.user.speaker = int.Parse(hashtable3[(object)"speaker"].ToString());
            }
            if (null != hashtable3[(object)"userClubRole"])
            {
                m_game.user.club.userClubRole = int.Parse(hashtable3[(object)"userClubRole"].ToString());
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        // m_game is kept when exit runs before the reply arrives, because the callback still
        // writes through it.
        if (m_callFinished)
        {
            m_game = null;
        }
        if (null != m_cards)
        {
            m_cards.Clear();
        }
        m_cards = null;
    }
}
