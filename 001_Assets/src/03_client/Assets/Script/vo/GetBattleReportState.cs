/*
 * Requests one type of battle-report list for the user and renders it on the message screen. enter
 * reads the report type that an earlier step left in BaseService.apiData under "battleReportType"
 * and sends it with the user id. On success the callback copies the PvP group, fans and cups
 * counts onto the user. It then hands the match record list to the message screen found in the
 * current UI layer. update waits for the callback's flag, changes to the state queued for
 * GET_BATTLE_REPORT if there is one, and disposes the loading screen.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class GetBattleReportState : GameAPIState
{
    private Game m_game;
    private HttpRequest m_call;
    private bool m_callFinished;

    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        // The key must be set before this state is entered; a missing entry makes the ToString
        // call throw on null.
        int type = int.Parse(BaseService.apiData["battleReportType"].ToString());
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        parameters["type"] = type;
        ServiceLayer.getService().getBattleReportList(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string _next = p_gameController.takeState(GameState.GET_BATTLE_REPORT);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }

            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    public override void exit (GameController p_gameController)
    {
        if (m_call != null)
        {
            m_call.dispose();
        }

        base.exit(p_gameController);
    }

    private void onCallFinish (string p_data)
    {
        if (m_game != null)
        {
            // The flag is set before the status is checked, so update leaves even when the server
            // reports an error.
            m_callFinished = true;
            Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_data) as Hashtable;
            Hashtable json = o["jsonResponse"] as Hashtable;
            int code = int.Parse(json["statusCode"].ToString());
            if (json != null && code == ServiceLayer.SERVER_SUCCESS)
            {
                Hashtable response = json["response"] as Hashtable;
                UserV2 user = m_game.user;
                user.pvpGroup = int.Parse(response["pvpGroup"].ToString());
                user.fans.currFans = int.Parse(response["fans"].ToString());
                user.honor = int.Parse(response["cups"].ToString());
                ArrayList list = response["matchRecordList"] as ArrayList;
                // A reply without matchRecordList passes null to the message screen instead of an
                // empty array.
                UnityScript.Lang.Array mainlist = (null != list) == true ? list.ToArray() : null;
                UIContainer container = m_game.getUI().currentLayer as UIContainer;
                MessageScreen messageScreen = container.getChildBy("messageScreen") as MessageScreen;
                if (null != messageScreen)
                {
                    messageScreen.renderBattleReportPanel(mainlist);
                }
            }
        }
    }
}
