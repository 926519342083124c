/*
 * Lets the player put one card up for sale in a club market slot, choosing a price and a listing
 * time in hours. Only cards of type 4 are listed, sorted through the deck. The sell button stays
 * disabled until a card is picked. Selling goes through a confirm popup, then sellSelectCard
 * writes the request into the shared BaseService.apiData and sends SELL_CARD_AT_CLUB to the game.
 * update watches apiData for the "sellCardFinish" key, then finishSell updates the slot set by
 * setItemVo, removes the card from the deck, runs the callback from addCallback, and disposes the
 * popup.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ChooseClubSellCardPopup : UIWindowWithBar
{
    /// <summary>
    /// Price bounds are set by the constructor to 100000 and 5000000. The price buttons move in
    /// steps of 100000.
    /// </summary>
    protected int m_minPrice;

    protected int m_maxPrice;

    /// <summary>
    /// Time bounds are in hours, 1 to 4, and the buttons move by 1.
    /// </summary>
    protected int m_minTime;

    protected int m_maxTime;

    /// <summary>
    /// The fee per hour; only refreshTimeBtn uses it, to show the cost label.
    /// </summary>
    protected int m_payForHour;

    /// <summary>
    /// The current price and hours start at their minimums. Both are read when the request is sent
    /// and in finishSell.
    /// </summary>
    protected int m_price;

    protected int m_time;

    ICallable m_sellCallback;

    /// <summary>
    /// The slot data the server returns under "cardItemVo", copied into m_cardItemVo by finishSell
    /// when present.
    /// </summary>
    ClubCardItemVo m_newCardItemVo;

    /// <summary>
    /// The market slot given through setItemVo. No request is sent while it is null.
    /// </summary>
    ClubCardItemVo m_cardItemVo;

    /// <summary>
    /// This stays null until a card is clicked, and unselectAll resets it.
    /// </summary>
    protected Card m_selectedCard;

    protected UISwipeList m_pageTable;

    protected UILabel m_priceLabel;

    protected UILabel m_timeLabel;

    protected UILabel m_costmoneyLabel;

    protected UIButton m_reducePriceBtn;

    protected UIButton m_addPriceBtn;

    protected UIButton m_reduceTimeBtn;

    protected UIButton m_addTimeBtn;

    protected UIButton m_sellBtn;

    class CallbackAdapter : ICallable
    {
        readonly Func<object[], object> m_action;

        public CallbackAdapter(Func<object[], object> p_action)
        {
            m_action = p_action;
        }

        public object Call(object[] p_args)
        {
            return m_action(p_args);
        }
    }

    /// <summary>
    /// The bounds and current values must be set before parseFile and _setupLocal, because
    /// refreshPriceBtn and refreshTimeBtn read them there.
    /// </summary>
    public ChooseClubSellCardPopup(GameMain p_game) : base(p_game)
    {
        ChooseClubSellCardPopup c = this;
        m_minPrice = 100000;
        m_maxPrice = 5000000;
        m_minTime = 1;
        m_maxTime = 4;
        m_payForHour = 10000;
        m_price = m_minPrice;
        m_time = m_minTime;
        BGAlpha = 0.8f;
        base.parseFile("UIData/ChooseClubSellCardPopup");
        name = "ChooseClubSellCardPopup";
        c._setupLocal();
        _addListener();
    }

    public override void update()
    {
        ChooseClubSellCardPopup c = this;
        base.update();
        // This polls the shared static request/response table on every update. A non-null
        // "sellCardFinish" marks a completed sale.
        object apiData = BaseService.apiData["sellCardFinish"];
        if (null != apiData)
        {
            object cardItemData = BaseService.apiData["cardItemVo"];
            if (null != cardItemData) m_newCardItemVo = cardItemData as ClubCardItemVo;
            c.finishSell();
            // Clearing the whole shared table makes finishSell run once; it also drops any other
            // keys stored there.
            BaseService.apiData.Clear();
        }
    }

    void _setupLocal()
    {
        ChooseClubSellCardPopup c = this;
        m_reducePriceBtn        = (UIButton)(base.getView("reducePriceBtn"));
        m_addPriceBtn           = (UIButton)(base.getView("addPriceBtn"));
        m_reduceTimeBtn         = (UIButton)(base.getView("reduceTimeBtn"));
        m_addTimeBtn            = (UIButton)(base.getView("addTimeBtn"));
        m_sellBtn               = (UIButton)(base.getView("sellBtn"));
        m_pageTable             = (UISwipeList)(base.getView("swipelist"));
        m_priceLabel            = (UILabel)(base.getView("priceLabel"));
        m_timeLabel             = (UILabel)(base.getView("timeLabel"));
        m_costmoneyLabel        = (UILabel)(base.getView("costmoneyLabel"));
        c.refreshPriceBtn();
        c.refreshTimeBtn();
        Array cards = ((User)m_game.user).deckCards;
        Array cardSpecify = new Array();
        foreach (Card card in cards)
        {
            // Only cards whose type is 4 can be sold here.
            if (4 == card.type)
            {
                cardSpecify.Add(card);
            }
        }
        cardSpecify = ((User)m_game.user).deck.sortDeck(cardSpecify, 0);
        m_pageTable.data = cardSpecify;
        m_pageTable.callback = new CallbackAdapter(delegate(object[] p_args) { c.drawDeck(p_args[0], (int)p_args[1], (int)p_args[2]); return null; });
        m_pageTable.draw();
        // The sell button starts grey and disabled; selectCard enables it on the first pick.
        m_sellBtn.normalState = "Mission/V2/btn_gray";
        m_sellBtn.overState   = "Mission/V2/btn_gray";
        m_sellBtn.downState   = "Mission/V2/btn_gray";
        m_sellBtn.enabled     = false;
        // The return action disposes without selling.
        c.addReturnCallback(new CallbackAdapter(delegate(object[] p_args) { c.dispose(); return null; }));
    }

    protected virtual void _addListener()
    {
        ChooseClubSellCardPopup c = this;
        // Each button passes itself as the first callback argument, which the handlers ignore
        // except for selectCard.
        m_reducePriceBtn.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { c.reducePrice(p_args[0] as UIButton); return null; }));
        m_addPriceBtn.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { c.addPrice(p_args[0] as UIButton); return null; }));
        m_reduceTimeBtn.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { c.reduceTime(p_args[0] as UIButton); return null; }));
        m_addTimeBtn.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { c.addTime(p_args[0] as UIButton); return null; }));
        m_sellBtn.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { c.sellCard(p_args[0] as UIButton); return null; }));
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                CardFlip cf = m_pageTable.getView("cardBackground." + i + "," + j) as CardFlip;
                cf.addClickCallback(new CallbackAdapter(delegate(object[] p_args) { c.selectCard(p_args[0] as UIButton); return null; }));
            }
        }
    }

    protected virtual void drawDeck(object p_data, int p_index, int p_draw)
    {
        Card card = p_data as Card;
        string key = string.Empty + p_index + "," + p_draw;
        if (null == card) return;
        UICardV2 cardBackground = (m_pageTable.getView("cardBackground." + key)) as UICardV2;
        Deck deck = ((User)m_game.user).deck;
        bool isNewCard = deck.checkNewCard(card);
        UIImage newImage = (m_pageTable.getView(key.Insert(0, "new.")) as UIImage);
        newImage.visible = isNewCard;
        UIImage choseImage = (m_pageTable.getView(key.Insert(0, "chose.")) as UIImage);
        // Markers are hidden on every redraw, while m_selectedCard keeps its value.
        choseImage.visible = false;
        int powerup = ((User)m_game.user).deck.hasPowerup(card);
        if (powerup == 2)
        {
            cardBackground.assignCard(card, false, true);
        }
        else if (powerup == 1)
        {
            cardBackground.assignCard(card, true, false);
        }
        else
        {
            cardBackground.assignCard(card);
        }
    }

    protected virtual void selectCard(UIButton p_button)
    {
        // This check must come before unselectAll, which sets m_selectedCard to null. The button
        // is restyled only on the first pick.
        if (null == m_selectedCard)
        {
            m_sellBtn.enabled     = true;
            m_sellBtn.normalState = "Match/start_btn";
            m_sellBtn.overState   = "Match/start_btn_hover";
            m_sellBtn.downState   = "Match/start_btn_hover";
        }
        int index = m_pageTable.getIndex(p_button);
        Card card = m_pageTable.getDataByIndex(index) as Card;
        // The cell key is taken from the last three characters of the name, for example "1,2".
        string suffix = p_button.name.Substring(p_button.name.get_length() - 3);
        UIImage choseImage = (m_pageTable.getView("chose." + suffix)) as UIImage;
        unselectAll();
        m_selectedCard = card;
        choseImage.visible = true;
    }

    void refreshPriceBtn()
    {
        if (m_price <= m_minPrice)
        {
            m_reducePriceBtn.normalState = "Club/Store/btn_reduce2";
            m_reducePriceBtn.overState   = "Club/Store/btn_reduce2";
            m_reducePriceBtn.downState   = "Club/Store/btn_reduce2";
            m_reducePriceBtn.enabled     = false;
        }
        else
        {
            m_reducePriceBtn.normalState = "Club/Store/btn_reduce";
            m_reducePriceBtn.overState   = "Club/Store/btn_reduce";
            m_reducePriceBtn.downState   = "Club/Store/btn_reduce";
            m_reducePriceBtn.enabled     = true;
        }
        if (m_price >= m_maxPrice)
        {
            m_addPriceBtn.normalState = "Club/Store/btn_add2";
            m_addPriceBtn.overState   = "Club/Store/btn_add2";
            m_addPriceBtn.downState   = "Club/Store/btn_add2";
            m_addPriceBtn.enabled     = false;
        }
        else
        {
            m_addPriceBtn.normalState = "Club/Store/btn_add";
            m_addPriceBtn.overState   = "Club/Store/btn_add";
            m_addPriceBtn.downState   = "Club/Store/btn_add";
            m_addPriceBtn.enabled     = true;
        }
        // Integer division shows whole units of 10000, for example 1500000 / 10000 = 150, giving
        // "150万".
        m_priceLabel.text = m_price / 10000 + "万";
    }

    void refreshTimeBtn()
    {
        if (m_time <= m_minTime)
        {
            m_reduceTimeBtn.normalState = "Club/Store/btn_reduce2";
            m_reduceTimeBtn.overState   = "Club/Store/btn_reduce2";
            m_reduceTimeBtn.downState   = "Club/Store/btn_reduce2";
            m_reduceTimeBtn.enabled     = false;
        }
        else
        {
            m_reduceTimeBtn.normalState = "Club/Store/btn_reduce";
            m_reduceTimeBtn.overState   = "Club/Store/btn_reduce";
            m_reduceTimeBtn.downState   = "Club/Store/btn_reduce";
            m_reduceTimeBtn.enabled     = true;
        }
        if (m_time >= m_maxTime)
        {
            m_addTimeBtn.normalState = "Club/Store/btn_add2";
            m_addTimeBtn.overState   = "Club/Store/btn_add2";
            m_addTimeBtn.downState   = "Club/Store/btn_add2";
            m_addTimeBtn.enabled     = false;
        }
        else
        {
            m_addTimeBtn.normalState = "Club/Store/btn_add";
            m_addTimeBtn.overState   = "Club/Store/btn_add";
            m_addTimeBtn.downState   = "Club/Store/btn_add";
            m_addTimeBtn.enabled     = true;
        }
        m_timeLabel.text = m_time + Localization.getString("TXT_LABEL_HOUR");
        // The cost is hours times m_payForHour in units of 10000. For 3 hours: 3 * 10000 / 10000 =
        // 3.
        m_costmoneyLabel.text = m_time * m_payForHour / 10000 + Localization.getString("TXT_LABEL_CLUB_WAN");
    }

    protected virtual void reducePrice(UIButton p_button)
    {
        ChooseClubSellCardPopup c = this;
        // Both bounds are multiples of the 100000 step, so the guard keeps the price within
        // 100000..5000000. The refresh runs anyway to update the label and buttons.
        if (m_minPrice < m_price)
            m_price -= 100000;
        c.refreshPriceBtn();
    }

    protected virtual void addPrice(UIButton p_button)
    {
        ChooseClubSellCardPopup c = this;
        if (m_maxPrice > m_price)
            m_price += 100000;
        c.refreshPriceBtn();
    }

    protected virtual void reduceTime(UIButton p_button)
    {
        ChooseClubSellCardPopup c = this;
        // The guard keeps the hours within 1..4.
        if (m_minTime < m_time)
            m_time -= 1;
        c.refreshTimeBtn();
    }

    protected virtual void addTime(UIButton p_button)
    {
        ChooseClubSellCardPopup c = this;
        if (m_maxTime > m_time)
            m_time += 1;
        c.refreshTimeBtn();
    }

    protected virtual void sellCard(UIButton p_button)
    {
        // With no card chosen, this shows an error popup without an icon instead of confirming.
        if (null == m_selectedCard)
        {
            ErrorPopup2 popup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            popup.setContent(Localization.getString("TXT_LABEL_CLUB_CHOOSECARD"));
            popup.showIcon(false);
        }
        else
        {
            ConfirmPopup confirmPopup = m_game.getUI().showScreenOver(8) as ConfirmPopup;
            confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_LABEL_CLUB_CONFIRMSELL"));
            // The sale is requested only once the confirm popup runs this callback.
            confirmPopup.addCallback(new CallbackAdapter(delegate(object[] p_args) { sellSelectCard(); return null; }));
        }
    }

    void sellSelectCard()
    {
        if (null != m_cardItemVo)
        {
            // The table is cleared first so that keys from earlier requests are not sent. The time
            // goes in seconds, for example 2 hours gives 7200.
            BaseService.apiData.Clear();
            BaseService.apiData["clubMarketId"] = m_cardItemVo.clubMarketId;
            BaseService.apiData["userCardId"]   = m_selectedCard.id;
            BaseService.apiData["seconds"]      = m_time * 3600;
            BaseService.apiData["sellCoins"]    = m_price;
            m_game.handleMessage(0, GameState.SELL_CARD_AT_CLUB);
        }
    }

    /// <summary>
    /// This runs from update after the server answers. It prefers the returned slot data and
    /// otherwise fills the slot locally from the chosen price, time and card.
    /// </summary>
    void finishSell()
    {
        if (null != m_cardItemVo)
        {
            if (null != m_newCardItemVo)
            {
                m_cardItemVo.userId       = m_newCardItemVo.userId;
                m_cardItemVo.clubMarketId = m_newCardItemVo.clubMarketId;
                m_cardItemVo.price        = m_newCardItemVo.price;
                m_cardItemVo.startDate    = m_newCardItemVo.startDate;
                m_cardItemVo.endDate      = m_newCardItemVo.endDate;
                m_cardItemVo.isEmpty      = m_newCardItemVo.isEmpty;
                m_cardItemVo.userCardVo   = m_newCardItemVo.userCardVo;
                m_cardItemVo.state        = m_newCardItemVo.state;
            }
            else
            {
                m_cardItemVo.userId       = ((BaseUser)m_game.user).userId;
                m_cardItemVo.price        = m_price;
                m_cardItemVo.startDate    = TimeUtil.SERVERTIME;
                // The end time adds the same duration times 1000 to the server time, for example 4
                // hours gives 14400000.
                m_cardItemVo.endDate      = TimeUtil.SERVERTIME + m_time * 3600 * 1000;
                m_cardItemVo.isEmpty      = false;
                m_cardItemVo.userCardVo   = m_selectedCard;
            }
        }
        // The card is removed and the callback runs even when no slot was set.
        if (null != m_selectedCard) ((User)m_game.user).deck.removeCard(m_selectedCard);
        if (null != m_sellCallback) m_sellCallback.Call(new object[]{});
        dispose();
    }

    /// <summary>
    /// This must be called before selling, or sellSelectCard sends nothing.
    /// </summary>
    public virtual void setItemVo(ClubCardItemVo p_selectCardVo)
    {
        m_cardItemVo = p_selectCardVo;
    }

    /// <summary>
    /// The callback is invoked with no arguments after a finished sale.
    /// </summary>
    public virtual void addCallback(ICallable p_callback)
    {
        m_sellCallback = p_callback;
    }

    protected virtual void unselectAll()
    {
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                string tag = string.Empty + i + "," + j;
                UIImage choseImage = (m_pageTable.getView("chose." + tag)) as UIImage;
                choseImage.visible = false;
            }
        }
        m_selectedCard = null;
    }

    /// <summary>
    /// References are dropped after base cleanup, so no handler should run on this popup after
    /// disposal.
    /// </summary>
    public override void dispose()
    {
        base.dispose();
        m_sellCallback    = null;
        m_cardItemVo      = null;
        m_selectedCard    = null;
        m_pageTable       = null;
        m_priceLabel      = null;
        m_timeLabel       = null;
        m_costmoneyLabel  = null;
        m_reducePriceBtn  = null;
        m_addPriceBtn     = null;
        m_reduceTimeBtn   = null;
        m_addTimeBtn      = null;
    }
}
