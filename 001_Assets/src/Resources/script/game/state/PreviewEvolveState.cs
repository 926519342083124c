/*
 * Asks the server which card two chosen cards would evolve into. enter reads the two Card objects
 * from BaseService.apiData and sends their ids. On success the callback builds the resulting card
 * and leaves it in apiData under previewEvolvedCard, after clearing every other entry. update then
 * moves to the state queued for PREVIEW_EVOLVE, or calls exit directly when nothing is queued.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PreviewEvolveState : GameAPIState
{
    private Card m_card1;
    private Card m_card2;
    private Game m_game;
    private bool m_callFinished;

    public PreviewEvolveState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_callFinished = false;
        m_game = p_gameController.game;
        Hashtable hashtable = BaseService.apiData;
        // Both entries must be Card instances. A missing or differently typed value becomes null,
        // and the id reads below then throw.
        m_card1 = hashtable[(object)"cardOne"] as Card;
        m_card2 = hashtable[(object)"cardTwo"] as Card;
        Hashtable hashtable2 = new Hashtable();
        hashtable2[(object)"cardOneId"] = (object)m_card1.id;
        hashtable2[(object)"cardTwoId"] = (object)m_card2.id;
        hashtable2[(object)"userId"] = (object)m_game.user.userId;
        ServiceLayer.getService().previewEvolve(hashtable2, new PreviewEvolveCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_callFinished)
        {
            string text = p_gameController.takeState(GameState.PREVIEW_EVOLVE);
            if (null != text)
            {
                p_gameController.changeState(text);
            }
            else
            {
                exit(p_gameController);
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }

    private void onCallFinish(string p_string = null)
    {
        Hashtable obj = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable = obj[(object)"jsonResponse"] as Hashtable;
        Hashtable hashtable2 = hashtable[(object)"response"] as Hashtable;
        int @int = UnityBuiltins.parseInt(hashtable[(object)"statusCode"].ToString());
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            // Raised before the card is built, so update moves on even when the reply holds no
            // card.
            m_callFinished = true;
            Deck deck = m_game.user.deck;
            Card card = null;
            if (null != hashtable2[(object)"playerCardVo"])
            {
                card = deck.createCard(hashtable2[(object)"playerCardVo"] as Hashtable);
            }
            // Checked after playerCardVo, so when both are present the gear card is the one kept.
            if (null != hashtable2[(object)"gearCardVo"])
            {
                card = deck.createCard(hashtable2[(object)"gearCardVo"] as Hashtable);
            }
            if (null == card)
            {
                Debug.Log((object)"Server did not return evolved card");
                return;
            }
            else
            {
                // apiData is wiped first, so cardOne and cardTwo are gone once the preview is
                // stored. Readers must take the result from previewEvolvedCard.
                BaseService.apiData.Clear();
                BaseService.apiData[(object)"previewEvolvedCard"] = (object)card;
            }
        }
    }
}
