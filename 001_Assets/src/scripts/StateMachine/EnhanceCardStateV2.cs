/*
 * Equips gear cards onto a player card through the service and updates the local deck from the
 * result. enter reads playerCard and equipCards from the user's deck.apiData, not
 * BaseService.apiData. It joins the ids of the non-null equip cards into a comma list and calls
 * equipGearCards. onCallFinish records the status, disposes the loading screen and removes the
 * equipped cards from the deck on success. It then notifies the enhance and equipment screens when
 * they are open. update disposes any loading screen each tick and switches to REFRESH_DECK on
 * SERVER_CARD_USED.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class EnhanceCardStateV2 : GameAPIState
{
    private GameController m_gameController;
    private Card m_card1;
    private Array m_equipCards;
    private Game m_game;
    private int m_status;


    public EnhanceCardStateV2()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        this.m_game = p_gameController.game;
        m_gameController = p_gameController;
        UILayer ui = this.m_game.getUI();

        m_status = 9999;
        Hashtable hashData = (m_game.user as User).deck.apiData;

        // Custom data
        Hashtable custom = new Hashtable();

        m_card1 = hashData["playerCard"] as Card;
        m_equipCards = hashData["equipCards"] as Array;
        string equipCardIds = string.Empty;
        // Null entries are skipped, and each id is followed by a comma: ids 7 and 9 give "7,9,"
        // before the trim below.
        for (int i = 0; i < m_equipCards.length; i++)
        {
            Card equipCard = m_equipCards[i] as Card;
            if (equipCard != null)
            {
                equipCardIds += equipCard.id + ",";
            }
        }
        // Drops the trailing comma, so "7,9," becomes "7,9". With no non-null card the string is
        // empty and Substring(0, -1) throws an ArgumentOutOfRangeException, so at least one card
        // is required.
        equipCardIds = equipCardIds.Substring(0, equipCardIds.Length - 1);

        custom["playerCardId"] = m_card1.id;

        custom["gearCardIds"] = equipCardIds;

        custom["userId"] = m_game.user.userId;
        ServiceLayer.getService().equipGearCards(custom, new StringCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);

        // m_loadScreen is disposed but not set to null, so the base update's null check stops
        // another loading screen from being created.
        if (null != m_loadScreen)
        {
            m_loadScreen.visible = false;
            m_loadScreen.dispose();
        }
        // Only SERVER_CARD_USED leads to a state change from this update; the return skips nothing
        // further.
        if (m_status == ServiceLayer.SERVER_CARD_USED)
        {
            p_gameController.changeState(GameState.REFRESH_DECK, true);
            return;
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
    }

    private void onCallFinish(string p_string)
    {
        Hashtable jsonObj = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable tmpObj = jsonObj["jsonResponse"] as Hashtable;
        Hashtable result = tmpObj["response"] as Hashtable;
        int statusCode = UnityBuiltins.parseInt(tmpObj["statusCode"].ToString());
        m_status = statusCode;
        if (null != m_loadScreen)
        {
            m_loadScreen.visible = false;
            m_loadScreen.dispose();
        }
        if (statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            // On success every entry of the sent array is passed to removeCard. The array is then
            // emptied and the user's rating is recomputed.
            for (int i = 0; i < m_equipCards.length; i++)
            {
                ((User)m_game.user).deck.removeCard(m_equipCards[i] as Card);
            }
            m_equipCards.Clear();
            m_game.user.refreshRating();
        }
        else if (statusCode == ServiceLayer.SERVER_CARD_USED)
        {
            Debug.Log("Equip exception: Card has been used.");
        }

        // Both screens are looked up by name and notified only when open. The enhance screen
        // receives the status code; the equipment screen only gets the finish call.
        EnhancePlayerScreenV2 enhancePlayerScreenV2 = m_game.getUI().findScreenByName("enhancePlayerScreenV2") as EnhancePlayerScreenV2;
        if (null != enhancePlayerScreenV2)
        {
            enhancePlayerScreenV2.onFinishEnhancePlayer(statusCode);
        }

        EquipmentScreenV2 equipmentScreenV2 = m_game.getUI().findScreenByName("EquipmentScreenV2") as EquipmentScreenV2;
        if (null != equipmentScreenV2)
        {
            equipmentScreenV2.onFinishRapidEquip();
        }
    }
}
