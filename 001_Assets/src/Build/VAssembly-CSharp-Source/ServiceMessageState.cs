/*
 * Loads the user's message list along with some profile counters, then moves on. onCallFinish
 * writes pvpGroup, fans and cups into the user. It then either renders the messages straight into
 * a MessageScreen on the current UI layer or stores them on the user. update then changes to the
 * state queued after GET_MESSAGE and disposes the loading screen.
 */
using System.Collections;

[System.Serializable]
public class GetMessageState : GameAPIState
{
    private Game m_game;
    private HttpRequest m_call;
    private bool m_callFinished;
    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game as Game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        
        ServiceLayer.getService().getMessageList(parameters,new StringCallback(onCallFinish));
    }
    public override void update(GameController p_gameController,int p_time)
    {
        base.update(p_gameController,p_time);
        if(m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.GET_MESSAGE);
            if(null != nextState)
            {
                p_gameController.changeState(nextState);
            }
            if(null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }
    public override void exit(GameController p_gameController)
    {
    	if(m_call != null) m_call.dispose();
        base.exit(p_gameController);
    }
    private void onCallFinish(string p_data){
        if(m_game != null)
        {
            // The flag is set before parsing, so any reply, even a failed one, lets update leave.
            // A null m_game skips everything here, including setting the flag.
            this.m_callFinished = true;
            Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_data) as Hashtable;
            Hashtable jsonResponse = null != json ? json["jsonResponse"] as Hashtable : null;
            // Missing JSON or a missing jsonResponse gives status 0. The jsonResponse check below
            // keeps that case out of the success path whatever value SERVER_SUCCESS has.
            int statusCode = null != jsonResponse ? int.Parse(jsonResponse["statusCode"].ToString()) : 0;
            if(jsonResponse != null && statusCode == ServiceLayer.SERVER_SUCCESS)
            {
                Hashtable response = jsonResponse["response"] as Hashtable;
                UserV2 user = m_game.user;
                ArrayList messageList = null;
                UnityScript.Lang.Array messages = null;
                UIContainer layer = m_game.getUI().currentLayer;
                // The message screen is looked up by name among the current layer's children.
                MessageScreen messageScreen = layer.getChildBy("messageScreen") as MessageScreen;
                user.pvpGroup = int.Parse(response["pvpGroup"].ToString());
                user.fans.currFans = int.Parse(response["fans"].ToString());
                // The server's cups value is stored as the user's honor.
                user.honor = int.Parse(response["cups"].ToString());
                //送花 匹配 挑战 数据
                messageList = response["messageList"] as ArrayList;
                // A missing messageList becomes null rather than an empty array, and that null is
                // passed on as it is.
                messages = null != messageList ? (UnityScript.Lang.Array)messageList.ToArray() : null;
                if(null != messageScreen){
                  //已有消息界面，直接渲染。
                  messageScreen.renderMessagePanel(messages);
                }else
                {
                  //user data
                  m_game.user.messages = messages;
                }
            }
        }
    }
}
