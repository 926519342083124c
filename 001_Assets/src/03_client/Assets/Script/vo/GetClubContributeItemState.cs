/*
 * Loads the club contribution market and leaves the items in BaseService.apiData under
 * "clubStoreArray". enter sends getClubMarket with the user id, and the callback sets the finished
 * flag once the status is read. On success it updates the user's club donation count and speaker
 * count when they are present, and wraps each market entry in a ClubContributionItemVo. When the
 * server says the user is out of the club, a popup is shown whose callback sends the game to the
 * stadium. update then changes to the state queued for GET_CLUBCONTRIBUTEITEM, or exits if none is
 * queued.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class GetClubContributeItemState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished;

    public override void enter (GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        ServiceLayer.getService().getClubMarket(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string _next = p_gameController.takeState(GameState.GET_CLUBCONTRIBUTEITEM);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
            else
            {
                exit(p_gameController);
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
        m_callFinished = true;
        if (code == ServiceLayer.SERVER_SUCCESS)
        {
            UserV2 user = m_game.user;
            // Each field is optional; an absent key keeps the user's current value instead of
            // resetting it.
            if (null != response["userContribution"])
            {
                user.club.donatesNum = int.Parse(response["userContribution"].ToString());
            }

            if (null != response["speaker"])
            {
                user.speaker = int.Parse(response["speaker"].ToString());
            }

            ArrayList itemList = response["contributionMarketVos"] as ArrayList;
            UnityScript.Lang.Array items = new UnityScript.Lang.Array();
            // A missing item list still stores an empty array, so the next state always finds the
            // key after a success.
            if (null != itemList)
            {
                foreach (Hashtable vo in itemList)
                {
                    ClubContributionItemVo item = new ClubContributionItemVo();
                    item.assignVo(vo);
                    items.Add(item);
                }
            }

            // The clear drops every other apiData key before the items are stored.
            BaseService.apiData.Clear();
            BaseService.apiData["clubStoreArray"] = items;
        }
        else if (ServiceLayer.OUTOF_CLUB == code)
        {
            ErrorPopup2 errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_OUTOF_CLUB"));
            errorPopup.addCallback(new ActionCallback(() => m_game.handleMessage(0, GameState.GOTO_STADIUM)));
        }
    }
}
