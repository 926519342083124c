/*
 * Loads the assistant's task-reward data before the assistant screen is shown. enter asks the
 * server with getUserTaskReward when PromotionUtil reports a new assistant or the assistant data
 * is not cached; otherwise it marks the call finished at once. The success callback fills the
 * assistant from the response and sets its cached flag. Later entries therefore skip the request
 * while that flag stays set and no new assistant is reported. update then moves to the state
 * queued for GET_ASSISTANT, and falls back to SCREEN_ASSISTANT when nothing is queued.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class GetAssistantState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished;
    private bool m_callFinished2;

    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        m_game = p_gameController.game;
        m_callFinished = false;
        if (true == PromotionUtil.getNewAssistant() || !m_game.user.assistant.cached)
        {
            Hashtable parameters = new Hashtable();
            parameters["userId"] = m_game.user.userId;
            ServiceLayer.getService().getUserTaskReward(parameters, new StringCallback(onCallFinish));
        }
        else
        {
            // With cached data no request is sent, so update can leave on its first call.
            m_callFinished = true;
        }
    }

    private void getRecommed ()
    {
        m_callFinished2 = false;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        ServiceLayer.getService().getRecommend(parameters, new StringCallback(onCallFinish2));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished == true)
        {
            string _next = p_gameController.takeState(GameState.GET_ASSISTANT);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
            else
            {
                p_gameController.changeState(GameState.SCREEN_ASSISTANT);
            }
        }
    }

    public override void exit (GameController p_gameController)
    {
        base.exit(p_gameController);
    }

    private void onCallFinish (string p_string)
    {
        Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable json = o["jsonResponse"] as Hashtable;
        Hashtable response = json["response"] as Hashtable;
        int code = int.Parse(json["statusCode"].ToString());
        // A failed status leaves both m_callFinished and the cached flag unchanged, so update
        // keeps waiting.
        if (code == ServiceLayer.SERVER_SUCCESS)
        {
            m_game.user.assistant.assignVo(response);
            m_game.user.assistant.cached = true;
            m_callFinished = true;
        }
    }

    private void onCallFinish2 (string p_string)
    {
        if (m_game != null)
        {
            m_callFinished2 = true;
            Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
            Hashtable json = o["jsonResponse"] as Hashtable;
            Hashtable response = json["response"] as Hashtable;
            int code = int.Parse(json["statusCode"].ToString());
            ArrayList recommend = new ArrayList();
            // recommendData is replaced only on success with a non-null response; otherwise the
            // previous value stays.
            if (code == ServiceLayer.SERVER_SUCCESS && response != null)
            {
                m_game.user.assistant.recommendData = response;
            }
        }
    }
}
