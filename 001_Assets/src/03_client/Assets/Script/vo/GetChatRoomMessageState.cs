/*
 * Fetches chat-room messages for the user and passes them to the open chat-room screen. enter
 * sends the user id, and also sends "lastDate" as text when BaseService.apiData holds one. The
 * callback records the reply's date both as the chat screen's last update time and as the client's
 * server time. It wraps each message in a ChatMessageVo and hands the list to the chatRoomScreen
 * overlay if that overlay is open. update moves to the state queued for GET_CHATROOMMESSAGE once
 * the callback has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class GetChatRoomMessageState : GameState
{
    private Game m_game;
    private List<Card> m_cards;
    private bool m_callFinished;

    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        Hashtable parameters = new Hashtable();
        object lastDate = BaseService.apiData["lastDate"];
        parameters["userId"] = m_game.user.userId;
        if (null != lastDate)
        {
            // Concatenating with an empty string gives the stored value's string form; for
            // example, a long 12345 becomes "12345".
            parameters["lastDate"] = lastDate + string.Empty;
        }

        ServiceLayer.getService().chatRoomMessage(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished == true)
        {
            string _next = p_gameController.takeState(GameState.GET_CHATROOMMESSAGE);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
        }
    }

    private void onCallFinish (string p_string)
    {
        // Set first, so update leaves whatever status code the server returned.
        m_callFinished = true;
        Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable json = o["jsonResponse"] as Hashtable;
        Hashtable response = json["response"] as Hashtable;
        int code = int.Parse(json["statusCode"].ToString());
        if (code == ServiceLayer.SERVER_SUCCESS && null != response)
        {
            object date = response["date"];
            if (null != date)
            {
                ChatRoomScreen.s_lastUpdateTime = long.Parse(date.ToString());
                TimeUtil.SERVERTIME = long.Parse(date.ToString());
            }

            ArrayList messageList = response["messageList"] as ArrayList;
            if (null != messageList)
            {
                ArrayList list = new ArrayList();
                foreach (Hashtable vo in messageList)
                {
                    ChatMessageVo chatMessageVo = new ChatMessageVo();
                    chatMessageVo.assignVo(vo);
                    list.Add(chatMessageVo);
                }

                ChatRoomScreen chatRoomScreen = m_game.getUI().findOverScreenByName("chatRoomScreen") as ChatRoomScreen;
                if (chatRoomScreen != null)
                {
                    chatRoomScreen.getMessageFinish(list);
                }
            }
        }
    }

    public override void exit (GameController p_gameController)
    {
        base.exit(p_gameController);
        // If the state exits before the reply arrives, m_game is kept so the pending callback can
        // still reach the user and the UI.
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
