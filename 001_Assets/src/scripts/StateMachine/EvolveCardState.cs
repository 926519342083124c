/*
 * Evolves one card, using a second card as material, through the service, then updates the local
 * deck and wallet from the reply. enter reads cardOne, cardTwo and withWish from
 * BaseService.apiData and sends the two ids with an isBlessing flag. onCallFinish sets
 * m_callFinished and parses the reply. On success it subtracts the cost, stores the blessing
 * value, builds the evolved card and replaces apiData's contents with evolvedCard and isSuccess
 * for the next state. update waits for the flag, then moves to the state queued under
 * EVOLVE_CARDS, or calls exit when none is queued.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class EvolveCardState : GameAPIState
{
    private Card m_card1;
    private Card m_card2;
    private Game m_game;

    private bool m_callFinished = false;

    public EvolveCardState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        this.m_game = p_gameController.game;
        Hashtable hashData = BaseService.apiData;
        m_card1 = hashData["cardOne"] as Card;
        m_card2 = hashData["cardTwo"] as Card;
        // withWish must be text that bool.Parse accepts, such as "True" or "false"; it is sent as
        // isBlessing 1 or 0.
        bool withWish = bool.Parse(hashData["withWish"].ToString());

        // Custom data
        Hashtable custom = new Hashtable();
        custom["cardOneId"] = m_card1.id;
        custom["cardTwoId"] = m_card2.id;
        custom["userId"] = m_game.user.userId;
        if (withWish)
            custom["isBlessing"] = 1;
        else
            custom["isBlessing"] = 0;

        ServiceLayer.getService().evolveCard(custom, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);

        if (m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.EVOLVE_CARDS);

            if (null != nextState)
                p_gameController.changeState(nextState);
            else
                this.exit(p_gameController);
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);

        m_card1 = null;
        m_card2 = null;
        m_game = null;
    }

    private void onCallFinish(string p_string)
    {
        // Set first so update moves on even when the status is not success or parsing fails later.
        m_callFinished = true;
        Hashtable result = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable jsonResponse = result["jsonResponse"] as Hashtable;
        Hashtable response = jsonResponse["response"] as Hashtable;
        int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

        if (statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            if (response["cost"] != null)
            {
                int tmpCost = UnityBuiltins.parseInt(response["cost"].ToString());
                Wallet l_wallet = ((User)m_game.user).wallet;
                // Mathf.Abs keeps the debit negative whatever sign the server uses: a cost of 300
                // or -300 both take 300 IGC off the wallet before sumIGC is called.
                l_wallet.addIGC(-Mathf.Abs(tmpCost));
                l_wallet.sumIGC();
            }

            if (response["blessing"] != null)
            {
                int tmpBless = UnityBuiltins.parseInt(response["blessing"].ToString());
                m_game.user.wish = tmpBless;
            }

            // The evolution counts as a success unless evolveResult is present and equals 0; a
            // missing evolveResult leaves it true.
            bool secKaizo = true;
            if (response["evolveResult"] != null)
            {
                int tmpKaz = UnityBuiltins.parseInt(response["evolveResult"].ToString());
                if (tmpKaz == 0)
                    secKaizo = false;
            }

            Card evolvedCard = null;
            // If the reply holds both playerCardVo and gearCardVo, the gear card is the one kept,
            // because it is built second.
            if (response["playerCardVo"] != null)
                evolvedCard = Deck.instantiateCard(response["playerCardVo"] as Hashtable);
            if (response["gearCardVo"] != null)
                evolvedCard = Deck.instantiateCard(response["gearCardVo"] as Hashtable);

            if (null == evolvedCard)
            {
                Debug.Log("Server did not return evolved card");
            }
            else
            {
                if (null != evolvedCard)
                {
                    // apiData is cleared and refilled so the next state finds only evolvedCard and
                    // isSuccess; the earlier cardOne, cardTwo and withWish entries are gone.
                    BaseService.apiData.Clear();
                    BaseService.apiData["evolvedCard"] = evolvedCard;
                    BaseService.apiData["isSuccess"] = secKaizo;

                    Deck deck = ((User)m_game.user).deck;
                    // When the material card has type 4, it is cast to PlayerCard. Its arms, shoes
                    // and head cards are added back to the deck list before the material card is
                    // removed, so that gear stays in the deck.
                    if (m_card2.type == 4)
                    {
                        PlayerCard playerCard = m_card2 as PlayerCard;

                        if (null != playerCard.armsCard)
                            deck.deck.Add(playerCard.armsCard);
                        if (null != playerCard.shoesCard)
                            deck.deck.Add(playerCard.shoesCard);
                        if (null != playerCard.headCard)
                            deck.deck.Add(playerCard.headCard);
                    }
                    deck.removeCard(m_card2);

                    deck.replaceCardDeeply(evolvedCard);
                }

                m_game.user.refreshRating();
            }
        }
        else
        {
            Debug.Log("Evolve faild!");
            ErrorPopup2 errorPopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
            errorPopup.setContent(Localization.getString("TXT_CARD_EVOLVEFAILD"));
        }
    }


}
