/*
 * Claims a club gift for the user and reports the outcome. enter sends the user id and the
 * "messageId" from BaseService.apiData, both as strings. On success the callback adds the coins
 * and diamonds to the wallet and sets the club popularity. It then shows an info popup with the
 * amounts and tells an open club screen to refresh its totals and that the claim worked. One popup
 * covers an already-claimed gift and another covers every other status code; both report failure
 * to the club screen. update moves to the state queued for GET_CLUBGIFT once the callback has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class GetClubGiftState : GameState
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
        // Both values are sent as text; a missing messageId becomes an empty string, because a
        // null operand concatenates as empty.
        parameters["userId"] = m_game.user.userId + string.Empty;
        parameters["messageId"] = BaseService.apiData["messageId"] + string.Empty;
        ServiceLayer.getService().getClubGift(parameters, new StringCallback(onCallFinish));
    }

    public override void update (GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished == true)
        {
            string _next = p_gameController.takeState(GameState.GET_CLUBGIFT);
            if (null != _next)
            {
                p_gameController.changeState(_next);
            }
        }
    }

    private void onCallFinish (string p_string)
    {
        // Set before parsing, so update leaves on success and on either failure path alike.
        m_callFinished = true;
        Hashtable o = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable json = o["jsonResponse"] as Hashtable;
        Hashtable response = json["response"] as Hashtable;
        int code = int.Parse(json["statusCode"].ToString());
        InfoPopup infoPopup = null;
        ErrorPopup2 errorPopup = null;
        ClubScreen clubScreen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
        if (code == ServiceLayer.SERVER_SUCCESS)
        {
            if (null != response)
            {
                // Missing amounts count as zero, so a reply with only coins adds no diamonds.
                int coins = 0;
                int diamonds = 0;
                int currentPopularity = 0;
                if (null != response["coins"])
                {
                    coins = int.Parse(response["coins"].ToString());
                }

                if (null != response["diamond"])
                {
                    diamonds = int.Parse(response["diamond"].ToString());
                }

                Wallet wallet = ((User)m_game.user).wallet;
                wallet.addIGC(coins);
                wallet.sumIGC();
                wallet.addDiamond(diamonds);
                if (null != response["popularity"])
                {
                    currentPopularity = int.Parse(response["popularity"].ToString());
                }

                // Popularity is always overwritten, and an absent field sets it to 0 rather than
                // keeping the old value.
                m_game.user.club.popularity = currentPopularity;
                infoPopup = m_game.getUI().showScreenOver(41) as InfoPopup;
                // Diamonds are appended only when positive; for example, coins 50 with diamonds 0
                // gives a coins-only message, while diamonds 3 adds a second clause.
                string tmpString = "恭喜您获得了" + coins + "金币";
                if (diamonds > 0)
                {
                    tmpString = tmpString + ("，" + diamonds + "钻石。");
                }

                infoPopup.setContent(tmpString);
                if (clubScreen != null)
                {
                    clubScreen.updateCoinsAndDiamonds();
                    clubScreen.getClubGiftFinish(true);
                }
            }
        }
        else if (code == ServiceLayer.CHAT_AREADYGET)
        {
            errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.showIcon(false);
            errorPopup.setContent("亲，你已经领过一次了。");
            if (clubScreen != null)
            {
                clubScreen.getClubGiftFinish(false);
            }
        }
        else
        {
            // Every status other than success or already-claimed is shown as the gift having run
            // out.
            errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.showIcon(false);
            errorPopup.setContent("亲，红包已经被抢光了。");
            if (clubScreen != null)
            {
                clubScreen.getClubGiftFinish(false);
            }
        }
    }

    public override void exit (GameController p_gameController)
    {
        base.exit(p_gameController);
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
