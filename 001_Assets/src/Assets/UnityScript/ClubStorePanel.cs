/*
 * Shows one of two club store views, picked when the panel is built: a store of items bought with
 * club contribution, or a market of player cards bought with coins. Both sides talk to the game
 * through the shared BaseService.apiData table: requests are sent by putting keys there and
 * calling m_game.handleMessage, and update() polls the same table each frame for the arrays that
 * come back. Click handlers find a row's data object from the suffix of the button's name, keep it
 * as the current selection, and send the buy request only after a confirm popup. Card rows also
 * register their countdown labels so update() can refresh them about once per server-time step of
 * 1000.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ClubStorePanel : UIContainer
{
    /// <summary>
    /// dispose() resets this static to 0.
    /// </summary>
    [NonSerialized]
    public static int CATEGORY_ID;

    /// <summary>
    /// Card bought by buyClubCard whose state was not 1. finishBuyCard drops it, matching by
    /// reference or clubMarketId, from the cached list and then clears this field.
    /// </summary>
    private ClubCardItemVo m_readyToDeleteItem;

    /// <summary>
    /// Server time at which the countdown labels are next refreshed. update() moves it 1000 past
    /// the current SERVERTIME after each refresh.
    /// </summary>
    private long m_lastTime;

    /// <summary>
    /// Maps each card row's time label to that card's endDate. drawCardItem creates it lazily.
    /// Because the label object is the key, redrawing a row replaces the old end date for that
    /// label.
    /// </summary>
    private Hashtable m_timeLabelMap;

    /// <summary>
    /// Selection set by buyItemWithCoin or popupSellCard and read later by the confirm and sell
    /// callbacks.
    /// </summary>
    private ClubCardItemVo m_selectCardVo;

    /// <summary>
    /// Selection set by buyItemWithContribute and read by buyClueStoreItem after the user confirms.
    /// </summary>
    private ClubContributionItemVo m_selectItemVo;

    /// <summary>
    /// Last store array taken from apiData. It stays null until the first response arrives, and
    /// setStoreItems then shows an empty list.
    /// </summary>
    private Array m_storeItemData;

    private Array m_cardItemData;

    private UIButton m_contributeBtn;

    private UIButton m_playerBtn;

    private UILabel m_myContributionlbl;

    private UISwipeList m_cardList;

    private UISwipeList m_itemList;

    private UIContainer m_contributeWrap;

    private UIContainer m_cardWrap;

    private CoinCount m_myContributionWrap;

    private int m_categoryId;

    private GameMain m_game;

    public virtual ClubContributionItemVo selectItemVo
    {
        get
        {
            return m_selectItemVo;
        }
    }

    public virtual ClubCardItemVo selectCardVo
    {
        get
        {
            return m_selectCardVo;
        }
    }

    /// <summary>
    /// A CATEGORY_ID that is missing or 0 opens the store view, and any other value opens the card
    /// view. For example, toClubStore writes 0, so the next panel built opens the store. int.Parse
    /// throws if the stored value's text is not an integer.
    /// </summary>
    public ClubStorePanel(GameMain p_game)
        : base(true)
    {
        m_game = p_game;
        int result = 0;
        if (null != BaseService.apiData["CATEGORY_ID"])
        {
            result = int.Parse(BaseService.apiData["CATEGORY_ID"].ToString());
        }

        if (result == 0)
        {
            initStoreData();
        }
        else
        {
            initCardData();
        }
    }

    public override void update()
    {
        base.update();
        // Each array is only applied when the value is a non-null Array. Clearing apiData after
        // using it means one response is drawn only once and is not drawn again on the next frame.
        object obj = BaseService.apiData["clubStoreArray"];
        Array array;
        if (!(obj is Array))
        {
            obj = RuntimeServices.Coerce(obj, typeof(Array));
            array = (Array)obj;
        }
        else
        {
            array = (Array)obj;
        }

        if (null != array)
        {
            m_storeItemData = array;
            setStoreItems(m_storeItemData);
            BaseService.apiData.Clear();
        }

        object obj2 = BaseService.apiData["clubCardArray"];
        Array array2;
        if (!(obj2 is Array))
        {
            obj2 = RuntimeServices.Coerce(obj2, typeof(Array));
            array2 = (Array)obj2;
        }
        else
        {
            array2 = (Array)obj2;
        }

        if (null != array2)
        {
            m_cardItemData = array2;
            setCardItems(m_cardItemData);
            BaseService.apiData.Clear();
        }

        // Runs only after drawCardItem has created the map and the refresh time has been reached.
        // A label whose end date has passed shows 00:00:00, and any other label shows the time
        // left through showLongTime.
        if (m_timeLabelMap != null && m_lastTime <= TimeUtil.SERVERTIME)
        {
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(m_timeLabelMap.Keys);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                object obj3 = current;
                if (!(obj3 is UILabel))
                {
                    obj3 = RuntimeServices.Coerce(obj3, typeof(UILabel));
                }

                UILabel uILabel = (UILabel)obj3;
                if (null == uILabel)
                {
                    continue;
                }

                long num = RuntimeServices.UnboxInt64(m_timeLabelMap[uILabel]);
                UnityRuntimeServices.Update(enumerator, uILabel);
                if (TimeUtil.SERVERTIME >= num)
                {
                    uILabel.text = "00:00:00";
                    UnityRuntimeServices.Update(enumerator, uILabel);
                    continue;
                }

                uILabel.text = TimeUtil.showLongTime(num);
                UnityRuntimeServices.Update(enumerator, uILabel);
            }

            // The next refresh happens once server time has moved 1000 past now.
            m_lastTime = TimeUtil.SERVERTIME + 1000;
        }
    }

    /// <summary>
    /// Must run after parseFile, because getView finds controls in the layout that was just loaded.
    /// The null checks let a layout leave out one of the two lists. The contribution counter starts
    /// at the user's current club contribution.
    /// </summary>
    private void _setupLocal()
    {
        m_contributeBtn = (getView("contributeBtn") as UIButton);
        m_playerBtn = (getView("playerBtn") as UIButton);
        m_contributeWrap = (getView("contributeWrap") as UIContainer);
        m_cardWrap = (getView("cardWrap") as UIContainer);
        m_itemList = (getView("itemList") as UISwipeList);
        m_cardList = (getView("cardList") as UISwipeList);
        m_myContributionlbl = (getView("myContributionlbl") as UILabel);
        m_myContributionWrap = new CoinCount(m_myContributionlbl);
        m_myContributionWrap.value = m_game.user.club.contribution;
        addElement(m_myContributionWrap);
        if (null != m_itemList)
        {
            m_itemList.callback = new CallbackAdapter(drawStoreItem);
        }

        if (null != m_cardList)
        {
            m_cardList.callback = new CallbackAdapter(drawCardItem);
        }
    }

    /// <summary>
    /// Disables the button so repeated taps can't send the request twice. It then asks for the club
    /// screen at tab index 2 with CATEGORY_ID 0, so the panel built there opens the store view.
    /// </summary>
    private void toClubStore(UIButton p_button)
    {
        p_button.enabled = false;
        BaseService.apiData.Clear();
        BaseService.apiData["TAB_INDEX"] = 2;
        BaseService.apiData["CATEGORY_ID"] = 0;
        m_game.handleMessage(0, GameState.SCREEN_CLUB);
    }

    /// <summary>
    /// Does not switch views. It only shows info popup 41 with the TXT_LABEL_KEEP_EXPECT text and
    /// no icon.
    /// </summary>
    private void toClubCard(UIButton p_button)
    {
        InfoPopup infoPopup = m_game.getUI().showScreenOver(41) as InfoPopup;
        infoPopup.showIcon(false);
        infoPopup.setContent(Localization.getString("TXT_LABEL_KEEP_EXPECT"));
    }

    /// <summary>
    /// m_storeItemData is still null here, so the list starts empty. The real rows are drawn when
    /// update() picks up clubStoreArray after the GET_CLUBCONTRIBUTEITEM request.
    /// </summary>
    public virtual void initStoreData()
    {
        parseFile("UIData/ClubStorePanel");
        name = "ClubStorePanel";
        _setupLocal();
        m_contributeWrap.visible = true;
        m_contributeWrap.enabled = true;
        m_playerBtn.addClickCallback(new ButtonCallable(toClubCard));
        setStoreItems(m_storeItemData);
        m_game.handleMessage(0, GameState.GET_CLUBCONTRIBUTEITEM);
    }

    /// <summary>
    /// Mirrors initStoreData for the card layout. Its contribute button leads back to the store
    /// through toClubStore, and the rows fill in when clubCardArray arrives after
    /// GET_CLUB_MARKET_CARD.
    /// </summary>
    public virtual void initCardData()
    {
        parseFile("UIData/ClubCardPanel");
        name = "ClubCardPanel";
        _setupLocal();
        m_cardWrap.visible = true;
        m_cardWrap.enabled = true;
        m_contributeBtn.addClickCallback(new ButtonCallable(toClubStore));
        setCardItems(m_cardItemData);
        m_game.handleMessage(0, GameState.GET_CLUB_MARKET_CARD);
    }

    /// <summary>
    /// A null argument becomes an empty Array, so the list is cleared instead of keeping old rows.
    /// The counter also moves toward the current contribution, so a redraw after buying shows the
    /// new balance.
    /// </summary>
    public virtual void setStoreItems(Array p_items)
    {
        Array array = null;
        array = ((!(null != p_items)) ? new Array() : p_items);
        m_itemList.data = array;
        m_itemList.redraw();
        m_myContributionWrap.tickToValue(m_game.user.club.contribution);
    }

    public virtual void setCardItems(Array p_items)
    {
        Array array = null;
        array = ((!(null != p_items)) ? new Array() : p_items);
        m_cardList.data = array;
        m_cardList.redraw();
    }

    /// <summary>
    /// Redraws from the cached array, so rows show whatever values those item objects hold now.
    /// </summary>
    public virtual void finishBuyItem()
    {
        if (null != m_storeItemData)
        {
            setStoreItems(m_storeItemData);
        }
    }

    /// <summary>
    /// After a card purchase, the marked card is removed by building a new array. For example,
    /// cards with clubMarketId 5, 7 and 9 and a marked card 7 give [5, 9]. If no card is marked, as
    /// when the bought card had state 1, the list is only redrawn.
    /// </summary>
    public virtual void finishBuyCard()
    {
        if (null != m_cardItemData)
        {
            if (null != m_readyToDeleteItem)
            {
                Array array = new Array();
                IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(m_cardItemData);
                while (enumerator.MoveNext())
                {
                    object current = enumerator.Current;
                    object obj = current;
                    if (!(obj is ClubCardItemVo))
                    {
                        obj = RuntimeServices.Coerce(obj, typeof(ClubCardItemVo));
                    }

                    ClubCardItemVo clubCardItemVo = (ClubCardItemVo)obj;
                    if (!((clubCardItemVo == m_readyToDeleteItem) || (clubCardItemVo.clubMarketId == m_readyToDeleteItem.clubMarketId)))
                    {
                        array.Add(clubCardItemVo);
                        UnityRuntimeServices.Update(enumerator, clubCardItemVo);
                    }
                }

                m_readyToDeleteItem = null;
                m_cardItemData = array;
            }

            setCardItems(m_cardItemData);
        }
    }

    /// <summary>
    /// Completion callback of the sell popup opened by popupSellCard. It redraws the cached card
    /// list.
    /// </summary>
    private void finishSell()
    {
        setCardItems(m_cardItemData);
    }

    /// <summary>
    /// Swipe list callback for one store row. Each row's views are named with the suffix
    /// ".index,draw". The lock image, button skins and icon y are reset first, so values from an
    /// earlier draw of the same views don't carry over.
    /// </summary>
    private void drawStoreItem(object p_data, int p_index, int p_draw)
    {
        ClubContributionItemVo clubContributionItemVo = p_data as ClubContributionItemVo;
        string text = "." + p_index + "," + p_draw;
        UILabel uILabel = m_itemList.getView("leftlbl" + text) as UILabel;
        UILabel uILabel2 = m_itemList.getView("buyLabel" + text) as UILabel;
        UILabel uILabel3 = m_itemList.getView("namelbl" + text) as UILabel;
        UILabel uILabel4 = m_itemList.getView("dislbl" + text) as UILabel;
        UIImage uIImage = m_itemList.getView("locklBG" + text) as UIImage;
        UILabel uILabel5 = m_itemList.getView("locklbl" + text) as UILabel;
        UIButton uIButton = m_itemList.getView("buyButton" + text) as UIButton;
        UIImage uIImage2 = m_itemList.getView("itemBG" + text) as UIImage;
        uILabel3.text = clubContributionItemVo.itemName;
        uILabel.text = Localization.getString("TXT_LABEL_CLUB_LEFTNUM").Replace("{remainNum}", clubContributionItemVo.remainNum + string.Empty);
        uILabel2.text = clubContributionItemVo.contribution + Localization.getString("TXT_BUTTON_CLUB_CONTRIBUTE");
        uILabel4.text = clubContributionItemVo.desc;
        uIImage.visible = false;
        uIButton.normalState = "Match/start_btn";
        uIButton.overState = "Match/start_btn_hover";
        uIButton.downState = "Match/start_btn_hover";
        uIImage2.y = 82f;
        // A club level below the item's level locks the row with a gray skin and no click
        // callback. Otherwise callbacks are wiped before the buy handler is added, so redraws
        // don't stack handlers.
        if (m_game.user.club.clubLevel < clubContributionItemVo.clubLevel)
        {
            uIImage.visible = true;
            uILabel5.text = Localization.getString("TXT_LABEL_CLUB_LOCKLEVEL").Replace("{clubLevel}", clubContributionItemVo.clubLevel + string.Empty);
            uIButton.normalState = "Mission/V2/btn_gray";
            uIButton.overState = "Mission/V2/btn_gray";
            uIButton.downState = "Mission/V2/btn_gray";
            uIButton.wipeCallbacks();
        }
        else
        {
            uIButton.wipeCallbacks();
            uIButton.addClickCallback(new ButtonCallable(buyItemWithContribute));
        }

        // Types 2 and 3 pick a frame by tier 1 to 5. Any other tier leaves the image as it was.
        // Type 1 and type 4 have their own icons and sizes, and type 4 also moves to y 68. All
        // other types show the gift icon.
        if (clubContributionItemVo.itemType == 2)
        {
            uIImage2.width = 130.4f;
            uIImage2.height = 130.4f;
            switch (clubContributionItemVo.tier)
            {
                case 1:
                    uIImage2.image = "Store/V2/green_player";
                    break;
                case 2:
                    uIImage2.image = "Store/V2/red_player";
                    break;
                case 3:
                    uIImage2.image = "Store/V2/purple_player";
                    break;
                case 4:
                    uIImage2.image = "Store/V2/orange_player";
                    break;
                case 5:
                    uIImage2.image = "Store/V2/diamond_player";
                    break;
            }
        }
        else if (clubContributionItemVo.itemType == 3)
        {
            uIImage2.width = 130.4f;
            uIImage2.height = 130.4f;
            switch (clubContributionItemVo.tier)
            {
                case 1:
                    uIImage2.image = "Store/V2/green_equipment";
                    break;
                case 2:
                    uIImage2.image = "Store/V2/red_equipment";
                    break;
                case 3:
                    uIImage2.image = "Store/V2/purple_equipment";
                    break;
                case 4:
                    uIImage2.image = "Store/V2/orange_equipment";
                    break;
                case 5:
                    uIImage2.image = "Store/V2/diamond_equipment";
                    break;
            }
        }
        else
        {
            switch (clubContributionItemVo.itemType)
            {
                case 1:
                    uIImage2.width = 150.4f;
                    uIImage2.height = 112.8f;
                    uIImage2.image = "Store/V2/shop_icon_speaker_1";
                    break;
                case 4:
                    uIImage2.width = 147.2f;
                    uIImage2.height = 151.2f;
                    uIImage2.y = 68f;
                    uIImage2.image = "Store/Store_Icon_Boost_Medium";
                    break;
                default:
                    uIImage2.width = 96.8f;
                    uIImage2.height = 105.6f;
                    uIImage2.image = "Club/Store/gift";
                    break;
            }
        }

        // Called after the size and position changes so the new values are used for the image's
        // docking.
        uIImage2.resetDock();
    }

    /// <summary>
    /// Swipe list callback for one card slot, using the same ".index,draw" view suffix as the store
    /// rows. A slot holding a card shows it, its price and a countdown. An empty slot shows a booth
    /// offer for putting a card up for sale.
    /// </summary>
    private void drawCardItem(object p_data, int p_index, int p_draw)
    {
        ClubCardItemVo clubCardItemVo = p_data as ClubCardItemVo;
        string text = "." + p_index + "," + p_draw;
        UIImage uIImage = m_cardList.getView("cardBG" + text) as UIImage;
        UILabel uILabel = m_cardList.getView("moneyLabel" + text) as UILabel;
        UILabel uILabel2 = m_cardList.getView("namelbl" + text) as UILabel;
        UILabel uILabel3 = m_cardList.getView("dislbl" + text) as UILabel;
        UICardV2 uICardV = m_cardList.getView("cardItem" + text) as UICardV2;
        UIButton uIButton = m_cardList.getView("sellCard" + text) as UIButton;
        UIImage uIImage2 = m_cardList.getView("timeBG" + text) as UIImage;
        UILabel uILabel4 = m_cardList.getView("timelbl" + text) as UILabel;
        UIImage uIImage3 = m_cardList.getView("locklBG" + text) as UIImage;
        UILabel uILabel5 = m_cardList.getView("locklbl" + text) as UILabel;
        UIButton uIButton2 = m_cardList.getView("buyButton" + text) as UIButton;
        // A card listed by the current user shows its price as text and no buy button. Other
        // users' cards get a buy button. The price is shown divided by 10000, so 250000 appears as
        // 25.
        if (null != clubCardItemVo.userCardVo)
        {
            uICardV.assignCard(clubCardItemVo.userCardVo);
            if (m_game.user.userId == clubCardItemVo.userId)
            {
                uIButton2.visible = false;
                uILabel3.visible = true;
                uILabel3.text = Localization.getString("TXT_LABEL_CLUB_PRICE").Replace("{price}", clubCardItemVo.price / 10000 + string.Empty);
            }
            else
            {
                uIButton2.visible = true;
                uILabel3.visible = false;
                uILabel.text = clubCardItemVo.price / 10000 + string.Empty;
                uIButton2.wipeCallbacks();
                uIButton2.addClickCallback(new ButtonCallable(buyItemWithCoin));
            }

            uIImage2.visible = true;
            if (TimeUtil.SERVERTIME >= clubCardItemVo.endDate)
            {
                uILabel4.text = "00:00:00";
            }
            else
            {
                uILabel4.text = TimeUtil.showLongTime(clubCardItemVo.endDate);
            }

            if (null == m_timeLabelMap)
            {
                m_timeLabelMap = new Hashtable();
            }

            // Registers the label so update() keeps counting it down to this card's end date.
            m_timeLabelMap[uILabel4] = clubCardItemVo.endDate;
        }

        // Empty slot. State 1 and state 2 pick different title and description texts. The sell
        // button opens popupSellCard, unless the user's VIP level is below openPersonalBoothLevel.
        // In that case it is grayed, left with no callbacks and disabled, and the lock text shows
        // the required level.
        if (clubCardItemVo.isEmpty)
        {
            uIImage.image = "Club/Store/me";
            uICardV.visible = false;
            uIImage2.visible = false;
            uIButton2.visible = false;
            uILabel2.visible = true;
            uIButton.visible = true;
            uILabel3.visible = true;
            if (1 == clubCardItemVo.state)
            {
                uILabel2.text = Localization.getString("TXT_LABEL_CLUB_BOOTH");
                uILabel3.text = Localization.getString("TXT_LABEL_CLUB_DISCRIPTION");
            }
            else if (2 == clubCardItemVo.state)
            {
                uILabel2.text = Localization.getString("TXT_LABEL_CLUB_BOOTH2");
                uILabel3.text = Localization.getString("TXT_LABEL_CLUB_VIPDIS").Replace("{vipLevel}", m_game.user.club.openPersonalBoothLevel + string.Empty);
            }

            uIButton.wipeCallbacks();
            uIButton.addClickCallback(new ButtonCallable(popupSellCard));
            if (m_game.user.vipLv < m_game.user.club.openPersonalBoothLevel)
            {
                uIImage3.visible = true;
                uIButton.normalState = "Club/Store/sellplayer2";
                uIButton.overState = "Club/Store/sellplayer2";
                uIButton.downState = "Club/Store/sellplayer2";
                uIButton.wipeCallbacks();
                uIButton.enabled = false;
                uILabel5.text = Localization.getString("TXT_LABEL_CLUB_VIPLOCK").Replace("{vipLevel}", m_game.user.club.openPersonalBoothLevel + string.Empty);
            }
        }
        else
        {
            uIImage.image = "Club/Store/frame";
            uICardV.visible = true;
            uIImage2.visible = true;
            uILabel2.visible = false;
            uIButton.visible = false;
        }
    }

    /// <summary>
    /// Takes the last three characters of the button name as the row suffix. For example,
    /// "buyButton.2,0" gives "2,0" and the view "item.2,0". This only matches when index and draw
    /// are single digits. The check uses club.donatesNum, while the row and counter show the
    /// contribution value.
    /// </summary>
    private void buyItemWithContribute(UIButton p_button)
    {
        string text = p_button.name.Substring(p_button.name.Length - 3);
        UIButton p_button2 = m_itemList.getView("item." + text) as UIButton;
        int index = m_itemList.getIndex(p_button2);
        object obj = ((m_itemList.getDataByIndex(index) is ClubContributionItemVo) ? (m_itemList.getDataByIndex(index) as ClubContributionItemVo) : (m_itemList.getDataByIndex(index) as ClubContributionItemVo));
        ClubContributionItemVo clubContributionItemVo;
        ClubContributionItemVo itemVo = (clubContributionItemVo = (ClubContributionItemVo)obj);
        m_selectItemVo = clubContributionItemVo;
        if (m_game.user.club.donatesNum < m_selectItemVo.contribution)
        {
            ErrorPopup2 errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.showIcon(false);
            errorPopup.setContent(Localization.getString("TXT_LABEL_CLUB_NOCONTIRBUTE"));
            return;
        }

        // Confirm popup 8. The purchase is only sent from its callback, buyClueStoreItem.
        ConfirmPopup confirmPopup = m_game.getUI().showScreenOver(8) as ConfirmPopup;
        string text2 = Localization.getString("TXT_LABEL_CLUB_CONFIRM_CONTRIBUTE");
        text2 = text2.Replace("{contribute}", itemVo.contribution + string.Empty);
        text2 = text2.Replace("{itemName}", itemVo.itemName + string.Empty);
        confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), text2);
        confirmPopup.addCallback(new ButtonCallable(buyClueStoreItem));
    }

    /// <summary>
    /// Clears apiData so the request carries only this clubMarketId. Nothing is sent if there is no
    /// selection.
    /// </summary>
    private void buyClueStoreItem(UIButton p_button)
    {
        if (null != m_selectItemVo)
        {
            BaseService.apiData.Clear();
            BaseService.apiData["clubMarketId"] = m_selectItemVo.clubMarketId;
            m_game.handleMessage(0, GameState.BUY_CLUB_ITEM);
        }
    }

    /// <summary>
    /// Finds the row through "cardBG." with the same three-character suffix. The coin check uses
    /// the raw price, while the popup text shows the price divided by 10000.
    /// </summary>
    private void buyItemWithCoin(UIButton p_button)
    {
        string text = p_button.name.Substring(p_button.name.Length - 3);
        UIContainer p_button2 = m_cardList.getView("cardBG." + text) as UIContainer;
        int index = m_cardList.getIndex(p_button2);
        object obj = ((m_cardList.getDataByIndex(index) is ClubCardItemVo) ? (m_cardList.getDataByIndex(index) as ClubCardItemVo) : (m_cardList.getDataByIndex(index) as ClubCardItemVo));
        ClubCardItemVo clubCardItemVo;
        ClubCardItemVo itemVo = (clubCardItemVo = (ClubCardItemVo)obj);
        m_selectCardVo = clubCardItemVo;
        if (m_game.user.wallet.igc < m_selectCardVo.price)
        {
            ErrorPopup2 errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
            errorPopup.setContent(Localization.getString("TXT_ERROR_NOCOINS"));
            errorPopup.showIcon(false);
            return;
        }

        ConfirmPopup confirmPopup = m_game.getUI().showScreenOver(8) as ConfirmPopup;
        string text2 = Localization.getString("TXT_LABEL_CLUB_CONFIRM_COIN");
        text2 = text2.Replace("{coin}", m_selectCardVo.price / 10000 + string.Empty);
        text2 = text2.Replace("{itemName}", m_selectCardVo.userCardVo.name + string.Empty);
        confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), text2);
        confirmPopup.addCallback(new ButtonCallable(buyClubCard));
    }

    /// <summary>
    /// Only a card whose state is not 1 is marked for removal, so finishBuyCard drops it from the
    /// list. A card with state 1 stays listed after purchase.
    /// </summary>
    private void buyClubCard(UIButton p_button)
    {
        if (null != m_selectCardVo)
        {
            if (1 != m_selectCardVo.state)
            {
                m_readyToDeleteItem = m_selectCardVo;
            }

            BaseService.apiData.Clear();
            BaseService.apiData["clubMarketId"] = m_selectCardVo.clubMarketId;
            m_game.handleMessage(0, GameState.BUY_CLUB_CARD);
        }
    }

    /// <summary>
    /// Selects the empty slot clicked and hands it to sell popup 66. finishSell redraws the list
    /// when the popup finishes.
    /// </summary>
    private void popupSellCard(UIButton p_button)
    {
        string text = p_button.name.Substring(p_button.name.Length - 3);
        UIContainer p_button2 = m_cardList.getView("cardBG." + text) as UIContainer;
        int index = m_cardList.getIndex(p_button2);
        object obj = ((m_cardList.getDataByIndex(index) is ClubCardItemVo) ? (m_cardList.getDataByIndex(index) as ClubCardItemVo) : (m_cardList.getDataByIndex(index) as ClubCardItemVo));
        ClubCardItemVo clubCardItemVo;
        ClubCardItemVo itemVo = (clubCardItemVo = (ClubCardItemVo)obj);
        m_selectCardVo = clubCardItemVo;
        ChooseClubSellCardPopup chooseClubSellCardPopup = m_game.getUI().showScreenOver(66) as ChooseClubSellCardPopup;
        chooseClubSellCardPopup.setItemVo(m_selectCardVo);
        chooseClubSellCardPopup.addCallback(new ActionCallback(finishSell));
    }

    /// <summary>
    /// Resets the static category so the shared value does not stay set after the panel is gone.
    /// </summary>
    public override void dispose()
    {
        base.dispose();
        CATEGORY_ID = 0;
    }
}
