/*
 * Fetches the list of operation events from the service with an empty request and stores them on
 * the user. onCallFinish decodes the reply, deserializes each entry of the response array into an
 * OperationEventVo and replaces the user's activityList. It then sets m_callFinished whether or
 * not the reply decoded, and update changes to the state queued under GET_ACTIVITY. The class
 * derives from GameState, so no loading screen is shown. exit disposes the pending request.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang;

[System.Serializable]
public class GetActivityState : GameState
{
    private Game m_game;

    private HttpRequest m_call;
    private bool m_callFinished = false;

    public GetActivityState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        this.m_game = p_gameController.game;
        Hashtable hashData = new Hashtable();
        // The request is kept so exit can dispose it if the state is left before the reply.
        m_call = ServiceLayer.getService().getEvent(hashData, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.GET_ACTIVITY);
            if (null != nextState)
                p_gameController.changeState(nextState);
        }
    }

    public override void exit(GameController p_gameController)
    {
        if (m_call != null)
            m_call.dispose();
        base.exit(p_gameController);
    }

    private void onCallFinish(string p_string)
    {
        // Without a game reference the callback returns before setting the flag, so update does
        // not move on from this reply.
        if (this.m_game == null)
        {
            return;
        }

        Hashtable result = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        // A reply that does not decode to a table skips the update but still sets the flag below,
        // leaving the old activityList in place.
        if (result != null)
        {
            Hashtable jsonResponse = result["jsonResponse"] as Hashtable;
            ArrayList activities = null;
            if (jsonResponse["response"] != null)
            {
                activities = jsonResponse["response"] as ArrayList;
            }
            // If response is missing or not an array, activityList is left as it was; an empty
            // array replaces it with an empty list.
            if (activities != null)
            {
                ArrayList activityList = new ArrayList();
                // foreach casts each element to Hashtable, so every entry in the response array
                // must be a JSON object.
                foreach (Hashtable tmpActivity in activities)
                {
                    OperationEventVo tmpEvent = new OperationEventVo();
                    tmpEvent.deserialize(tmpActivity);
                    activityList.Add(tmpEvent);
                }
                ((User)m_game.user).activityList = activityList;
            }
        }
        m_callFinished = true;
    }
}
