/*
 * Claims an item or gift for the player and applies the rewards it grants. enter builds the
 * request from the user id and from the recordId, appkey and token left in BaseService.apiData,
 * then sends it. onCallFinish stores the status, adds the returned cards to the deck, refreshes
 * boosts, energy and card states, and shows a reveal animation; on failure it shows an error popup
 * instead. update only watches m_status so it can remove the loading screen after a success; this
 * state never changes state itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class PickItemState : GameAPIState
{
    /// <summary>
    /// Numeric form of recordId, passed to incrementItemList after a successful claim.
    /// </summary>
    private int m_itemId;

    /// <summary>
    /// The Card objects added by the last successful claim. They are kept for the reveal popup and
    /// cleared on exit.
    /// </summary>
    private Array m_cards;

    /// <summary>
    /// Nulled on exit. While it is held, showRewardPopup does not create another.
    /// </summary>
    private StoreRevealAnimation m_rewardScreen;

    private Game m_game;

    private int m_status;

    public PickItemState()
    {
    }

    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        m_game = p_gameController.game;
        // Holds this value until the reply stores the real status. update compares it with
        // SERVER_SUCCESS every tick.
        m_status = 999999;
        m_waitTime = 0;
        m_preventClick = true;
        Hashtable hashtable = new Hashtable();
        hashtable[(object)"userId"] = (object)m_game.user.userId;
        hashtable[(object)"recordId"] = BaseService.apiData[(object)"recordId"];
        hashtable[(object)"appkey"] = BaseService.apiData[(object)"appkey"];
        hashtable[(object)"token"] = BaseService.apiData[(object)"token"];
        // recordId "-1" sends type "21", "-2" sends "22", and any other id sends a null type.
        if (object.Equals(hashtable[(object)"recordId"], (object)"-1"))
        {
            hashtable[(object)"type"] = (object)"21";
        }
        else
        {
            if (object.Equals(hashtable[(object)"recordId"], (object)"-2"))
            {
                hashtable[(object)"type"] = (object)"22";
            }
            else
            {
                hashtable[(object)"type"] = null;
            }
        }
        // parseInt of "-1" gives -1, so the special ids are also what later reaches
        // incrementItemList.
        m_itemId = UnityBuiltins.parseInt(hashtable[(object)"recordId"].ToString());
        ServiceLayer.getService().pickItem(hashtable, new PickItemCallback(onCallFinish));
    }

    public override void update(GameController p_gameController, int p_time)
    {
        base.update(p_gameController, p_time);
        if (m_status == ServiceLayer.SERVER_SUCCESS)
        {
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    public override void exit(GameController p_gameController)
    {
        base.exit(p_gameController);
        m_game = null;
        m_rewardScreen = null;
        if (null != m_cards)
        {
            m_cards.Clear();
        }
        m_cards = null;
    }

    private void onCallFinish(string p_string = null)
    {
        PickItemState pickItemState = this;
        Hashtable hashtable = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
        Hashtable hashtable2 = hashtable[(object)"jsonResponse"] as Hashtable;
        Hashtable hashtable3 = hashtable2[(object)"response"] as Hashtable;
        int @int = UnityBuiltins.parseInt(hashtable2[(object)"statusCode"].ToString());
        m_status = @int;
        if (@int == ServiceLayer.SERVER_SUCCESS)
        {
            SoundManager.getInstance().play("cashregister1");
            User user = m_game.user;
            Deck deck = user.deck;
            Wallet wallet = user.wallet;
            int int2 = UnityBuiltins.parseInt(hashtable3[(object)"coin"].ToString());
            int num = int2 - wallet.igc;
            // The deck size is replaced with the server's total, not added to.
            deck.size = UnityBuiltins.parseInt(hashtable3[(object)"totalDeckSpace"].ToString());
            Array array = (Array)(System.Array)(hashtable3[(object)"gearCardVos"] as ArrayList).ToArray();
            Array array2 = (Array)(System.Array)(hashtable3[(object)"playerCardVos"] as ArrayList).ToArray();
            // Gear cards come first, then player cards. Each one is added to the deck, and its id
            // is entered in deck.newCards as both key and value.
            Array array3 = array.Concat((ICollection)array2, new object[0]);
            Array array4 = new Array();
            Hashtable newCards = deck.newCards;
            for (int i = 0; i < array3.length; i++)
            {
                Hashtable hashtable4 = array3[i] as Hashtable;
                Card card = deck.addCard(hashtable4);
                array4.push(card);
                newCards[(object)card.id] = (object)card.id;
            }
            int int3 = UnityBuiltins.parseInt(hashtable3[(object)"remainBoosts"].ToString());
            int int4 = UnityBuiltins.parseInt(hashtable3[(object)"totalEnergy"].ToString());
            // These use the user's values from before parseBoosts and parseEnergy run, which is
            // why the popup is built first. Example: remainBoosts 5 against 3 held gives
            // p_hasBoosts true, and totalEnergy 120 against maxEnergy 100 gives an unlock of 20.
            // The popup receives the remaining count, 5, not the gain.
            bool p_hasBoosts = int3 - user.boosts > 0;
            bool p_hasEnergyUnlock = int4 != user.maxEnergy;
            int num2 = int4 - user.maxEnergy;
            m_cards = array4;
            pickItemState.showRewardPopup(m_cards, int3, num2, p_hasBoosts, p_hasEnergyUnlock);
            user.parseBoosts(hashtable3);
            user.parseEnergy(hashtable3);
            // Card states are refreshed only when the reply carries exCardStates.
            Hashtable hashtable5 = hashtable3[(object)"exCardStates"] as Hashtable;
            if (null != hashtable5)
            {
                user.deck.refreshCardStates(hashtable5);
            }
            if (null != hashtable3[(object)"energySpend"])
            {
                int int5 = UnityBuiltins.parseInt(hashtable3[(object)"energySpend"].ToString());
                user.energySpend = int5;
            }
            if (null != user)
            {
                user.incrementItemList(m_itemId);
            }
        }
        else
        {
            string @string = Localization.getString("TXT_LABEL_ERROR");
            // SERVER_NO_GIFT_KEY picks the no-key message, and every other failure status shows
            // the generic gift error.
            string string2 = (@int != ServiceLayer.SERVER_NO_GIFT_KEY) ? "TXT_ERROR_GIFT" : "TXT_ERROR_NO_KEY";
            string string3 = Localization.getString(string2);
            string string4 = Localization.getString("TXT_LABEL_CLOSE");
            ErrorPopup errorPopup = new ErrorPopup(m_game, @string, string3, true);
            errorPopup.setButtonText(string4);
            m_game.getUI().errorLayer.addElement(errorPopup);
            // The loading screen is removed here on failure because update only removes it on
            // success.
            if (null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }

    /// <summary>
    /// Nothing is shown when no cards came back and neither boosts nor energy changed, and any
    /// existing reward screen is disposed. At the one call site m_cards is the same array as
    /// p_cards.
    /// </summary>
    private void showRewardPopup(Array p_cards, int p_boosts, int p_energyUnlock, bool p_hasBoosts, bool p_hasEnergyUnlock)
    {
        if (m_cards.length == 0 && !p_hasBoosts && !p_hasEnergyUnlock)
        {
            if (null != m_rewardScreen)
            {
                m_rewardScreen.dispose();
            }
        }
        else
        {
            if (null == m_rewardScreen)
            {
                m_rewardScreen = new StoreRevealAnimation(m_game);
                m_game.getUI().overLayer.addElement(m_rewardScreen);
                m_rewardScreen.startAnimation(p_cards, p_boosts, p_energyUnlock, p_hasBoosts, p_hasEnergyUnlock);
            }
        }
    }
}
