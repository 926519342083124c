/*
 * Loads the club card market and leaves it in BaseService.apiData under "clubCardArray" for the
 * next state. enter sends getClubCard with the user id. On success the callback stores the club's
 * buy-card and personal-booth levels when they are present, and builds ClubCardItemVo entries. The
 * user's own entry (userCardMarketVo), if the reply has one, comes first, followed by the other
 * market cards in reply order. update disposes the loading screen and then changes to the state
 * queued for GET_CLUB_MARKET_CARD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class GetClubMarketCardState : GameAPIState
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
        parameters["userId"] = m_game.user.userId;
        ServiceLayer.getService().getClubCard(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }

            string _next = p_gameController.takeState(GameState.GET_CLUB_MARKET_CARD);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
        }
    }

    private void onCallFinish (string p_string)
    {
        Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable json = o["jsonResponse"] as Hashtable;
        Hashtable response = json["response"] as Hashtable;
        int code = int.Parse(json["statusCode"].ToString());
        // The flag is set whatever the status, so a failed call still ends the wait but leaves
        // apiData untouched.
        m_callFinished = true;
        if (code == ServiceLayer.SERVER_SUCCESS)
        {
            UserV2 user = m_game.user;
            if (null != response["buyCardLevel"])
            {
                user.club.buyCardLevel = int.Parse(response["buyCardLevel"].ToString());
            }

            if (null != response["openPersonalBoothLevel"])
            {
                user.club.openPersonalBoothLevel = int.Parse(response["openPersonalBoothLevel"].ToString());
            }

            ArrayList cardList = null;
            if (null != response["cardMarketVos"])
            {
                cardList = response["cardMarketVos"] as ArrayList;
            }

            UnityScript.Lang.Array cards = new UnityScript.Lang.Array();
            // Added before the loop so index 0 holds the user's own entry; for example, one own
            // entry and three market cards give four items with the own one first.
            if (null != response["userCardMarketVo"])
            {
                ClubCardItemVo selfCard = new ClubCardItemVo();
                selfCard.assignVo(response["userCardMarketVo"] as Hashtable);
                cards.Add(selfCard);
            }

            if (null != cardList)
            {
                foreach (Hashtable vo in cardList)
                {
                    ClubCardItemVo card = new ClubCardItemVo();
                    card.assignVo(vo);
                    cards.Add(card);
                }
            }

            BaseService.apiData.Clear();
            BaseService.apiData["clubCardArray"] = cards;
        }
    }

    public override void exit (GameController p_gameController)
    {
        base.exit(p_gameController);
        // m_game is kept while the reply is pending because the callback reads m_game.user.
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
