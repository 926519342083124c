/*
 * Runs as a game state that asks the service for club chat messages and moves on once the reply
 * arrives. enter sends the user id, plus lastDate when BaseService.apiData holds one. onCallFinish
 * marks the call finished, parses the reply and passes the messages to the club screen if it is
 * open. update then changes to whatever state the controller queued after GET_CLUB_MESSAGE. A
 * status of OUTOF_CLUB instead raises an error popup whose button sends the game to the stadium.
 */
using System;
using System.Collections;

[System.Serializable]
public class GetClubMessageState : GameState
{
    private Game m_game;
    private UnityScript.Lang.Array m_cards;
    private bool m_callFinished;

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game as Game;
        Hashtable parameters = new Hashtable();
        // Concatenating with an empty string turns a null or numeric id into text, and a blank
        // result is sent as "0" instead.
        string userId = m_game.user.userId + "";
        if(userId.Trim() == "") userId = "0";
        parameters["userId"] = userId;
        object lastDate = BaseService.apiData["lastDate"];
        if(null != lastDate) parameters["lastDate"] = lastDate + "";
        ServiceLayer.getService().getClubMessage(parameters, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if(m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.GET_CLUB_MESSAGE);
            if(null != nextState)
            {
                p_gameController.changeState(nextState);
            }
        }
    }

    private void onCallFinish(string p_string)
    {
        // The flag is set before parsing, so update can leave the state even if the reply handling
        // below throws.
        m_callFinished = true;
        Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable jsonResponse = json["jsonResponse"] as Hashtable;
        Hashtable response = jsonResponse["response"] as Hashtable;
        int statusCode = int.Parse(jsonResponse["statusCode"].ToString());
        if(statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            if(null != response)
            {
                object date = response["date"];
                if(null != date)
                {
                    // The reply's date sets both the chat panel's last update time and the shared
                    // server clock.
                    ClubChatPanel.s_lastUpdateTime = long.Parse(date.ToString());
                    TimeUtil.SERVERTIME = long.Parse(date.ToString());
                }
                ArrayList messageList = response["messageList"] as ArrayList;
                if(null != messageList)
                {
                    ArrayList messages = new ArrayList();
                    foreach(object item in messageList)
                    {
                        Hashtable messageData = (Hashtable)item;
                        ChatMessageVo messageVo = new ChatMessageVo();
                        messageVo.assignVo(messageData);
                        messages.Add(messageVo);
                    }
                    // Messages are delivered only when the club screen is already open; otherwise
                    // the converted list is dropped.
                    ClubScreen clubScreen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
                    if(clubScreen != null) clubScreen.getMessageFinish(messages);
                }
            }
        }
        else if(ServiceLayer.OUTOF_CLUB == statusCode)
        {
            // The game is copied into a local so the popup's callback can still reach it after
            // exit has cleared m_game.
            Game game = m_game;
            ErrorPopup2 errorPopup = game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_OUTOF_CLUB"));
            errorPopup.addCallback(new ActionCallback(() => game.handleMessage(0, GameState.GOTO_STADIUM)));
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        // m_game is kept while the request is still pending, because onCallFinish needs it when
        // the reply arrives.
        if(m_callFinished) m_game = null;
        if(null != m_cards) m_cards.Clear();
        m_cards = null;
    }
}
