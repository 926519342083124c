/*
 * Runs an in-game store screen: four category buttons above a swipeable grid of store items, with
 * a description label and one purchase button. Item lists come from GetStoreState.s_storeData for
 * the chosen category. They are filtered by one-time offers, user records and unlock options, then
 * drawn cell by cell through drawPageElement. Category changes and purchases write request fields
 * into the shared BaseService.apiData table and then send a GameState message through
 * m_game.handleMessage, so the fields are always set before the message goes out. Coin and diamond
 * items pass through a confirm popup, VIP and balance checks and a BUY_ITEM message, while
 * real-money items go to a service purchase call whose callbacks send BUY_ITEM with server-type
 * fields. The purchase button and a loading spinner are toggled around these steps, and each
 * tutorial step is started at most once per screen through boolean flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class StoreScreen : UIEADBarWindow
{
    [NonSerialized]
    public static float TRANSITION_TIME = 0.5f;

    /// <summary>
    /// Category names by button position 0 to 3. drawCategroyElement turns each name into a
    /// localization key, for example "Diamonds" becomes TXT_STORE_DIAMONDS.
    /// </summary>
    [NonSerialized]
    private static Array CATEGORY_NAME = new string[]
    {
        "Diamonds",
        "Cards",
        "Resources",
        "VIP"
    };

    [NonSerialized]
    private static string[] CATEGORY_ICONS = new string[]
    {
        "HUD/V2/Diamond",
        "Store/Store_Icon_Cards",
        "Store/Store_Icon_Boosts",
        "Store/Store_Icon_Boosts"
    };

    /// <summary>
    /// Category keys parallel to CATEGORY_NAME. Button index 1 maps to key 12, and that key is what
    /// goes into apiData["storeCategory"] and indexes s_storeData. setCategory does the reverse
    /// lookup from key to button index.
    /// </summary>
    [NonSerialized]
    private static int[] CATEGORY_ID = new int[]
    {
        10, 12, 11, 13
    };

    /// <summary>
    /// Per-VIP-level limit for item 128, indexed directly by user.vipLv. The table has 14 entries,
    /// so vipLv must be 0 to 13. An entry of "0" makes buyItem refuse the purchase with popupError.
    /// onStoreItemClicked and popupSuccess subtract (maxEnergy - 20) / 2 from the entry to fill the
    /// Y placeholder.
    /// </summary>
    [NonSerialized]
    private static string[] VIP_BUY_MAX_ENERGY_TIMES = new string[]
    {
        "0",
        "0",
        "0",
        "0",
        "1",
        "2",
        "3",
        "4",
        "5",
        "5",
        "5",
        "5",
        "5",
        "5"
    };

    /// <summary>
    /// Per-VIP-level limit for item 129, with the same 14-entry range and "0" rule. The Y
    /// placeholder subtracts (deck.size - 70) / 5 from the entry.
    /// </summary>
    [NonSerialized]
    private static string[] VIP_BUY_MAX_CARD_SAPCE_TIMES = new string[]
    {
        "0",
        "0",
        "0",
        "1",
        "2",
        "3",
        "4",
        "5",
        "6",
        "6",
        "6",
        "6",
        "6",
        "6"
    };

    /// <summary>
    /// Per-VIP-level gate for item 123. Levels 0 to 3 hold "0", so buyItem refuses the item below
    /// VIP level 4.
    /// </summary>
    [NonSerialized]
    private static string[] VIP_BUY_DIAMOND_CARD_TIMES = new string[]
    {
        "0",
        "0",
        "0",
        "0",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1"
    };

    /// <summary>
    /// Per-VIP-level gate for item 132. Only VIP level 0 holds "0".
    /// </summary>
    [NonSerialized]
    private static string[] VIP_BUY_ORANGE_CARD_TIMES = new string[]
    {
        "0",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1",
        "1"
    };

    /// <summary>
    /// Coin amounts for diamond-priced store items 108 to 112. onPurchaseItem adds the amount to
    /// the wallet's igc to decide whether to warn about the coin cap. Keys are boxed int, so
    /// lookups must use an int: a long storeItemId would not match.
    /// </summary>
    [NonSerialized]
    private static Hashtable ITEM_COINS = new Hashtable
    {
        { 108, 2000 },
        { 109, 10000 },
        { 110, 60000 },
        { 111, 200000 },
        { 112, 400000 }
    };

    private UILabel m_numCoins;

    private UILabel m_pageNum;

    private LoadingScreen m_loadScreen;

    private UIPageTable m_categoryTable;

    private UISwipeList m_pageTable;

    private UIRadioButton m_category;

    /// <summary>
    /// Category key of the current list, one of the CATEGORY_ID values once a list has been set. It
    /// is the fallback when apiData["storeCategory"] is absent.
    /// </summary>
    private int m_categoryInt = 0;

    /// <summary>
    /// Cell button currently highlighted. Its name ends in "row,column", which is used to find the
    /// matching selected and lightingImage views.
    /// </summary>
    private UIButton m_item;

    /// <summary>
    /// Data of the highlighted cell. drawPageElement compares by storeItemId to redraw the
    /// highlight after a list refresh.
    /// </summary>
    private StoreItemVo m_selectedItem;

    private UIImage m_panel;

    private UILabel m_description;

    /// <summary>
    /// Item captured when the purchase button is pressed. The confirm callback (openPopup), the
    /// purchase path and popupSuccess read this field, not m_selectedItem.
    /// </summary>
    private StoreItemVo m_itemData;

    /// <summary>
    /// Optional map from storeItemId text to an image path for the item icon. When it is null,
    /// drawPageElement leaves the card icon untouched.
    /// </summary>
    [NonSerialized]
    public static Hashtable s_imageList;

    /// <summary>
    /// Screen that opened the store, set by other screens. backCallback reads it to decide where to
    /// return, and dispose resets it to NONE.
    /// </summary>
    [NonSerialized]
    public static FromScreen s_fromScreen = FromScreen.NONE;

    /// <summary>
    /// Data index used by the swipe helpers. It moves in steps of 3 and _clickDefault reads the
    /// item at that index.
    /// </summary>
    private int m_defaultClick = 0;

    /// <summary>
    /// One-shot tutorial guards: m_fte and m_fte2 for update, m_fteCard and m_fteBoost for category
    /// clicks, and the confirm flags for the purchase popup.
    /// </summary>
    private bool m_fte;

    private bool m_fte2;

    private bool m_fteCard;

    private bool m_fteConfirmCard;

    private bool m_fteBoost;

    private bool m_fteConfirmBoost;

    /// <summary>
    /// Return handler registered in the constructor. The three known origins fade this screen out
    /// with dispose as the completion callback and reopen their own screen. Before switching, they
    /// set a static flag so the destination shows its VIP view or the buy-energy popup.
    /// </summary>
    private void backCallback(UIButton p_button)
    {
        switch (s_fromScreen)
        {
            case FromScreen.EnhancePlayerScreenV2:
                fadeOut(new ActionCallback(dispose));
                m_game.getUI().showScreen((int)UIScreen.EnhancePlayerScreenV2);
                break;
            case FromScreen.AssistantScreen:
                fadeOut(new ActionCallback(dispose));
                AssistantScreen.s_showVip = true;
                m_game.getUI().showScreen((int)UIScreen.AssistantScreen);
                break;
            case FromScreen.BuyEnergyPopup:
                fadeOut(new ActionCallback(dispose));
                StadiumScreen.s_showBuyEnergy = true;
                // The stadium is reached by a GameState message rather than showScreen, so
                // s_showBuyEnergy is set before the message is sent.
                m_game.handleMessage(0, GameState.GOTO_STADIUM);
                break;
            default:
                // Any other origin, including NONE, goes to the landing screen.
                toLanding();
                break;
        }
    }

    /// <summary>
    /// Setup order matters: the layout must be parsed before views can be found, _setupLocal
    /// creates the tables that _setupItemList fills, and setCategory needs the category table.
    /// </summary>
    public StoreScreen(GameMain p_game) : base(p_game)
    {
        // Loads the view layout; every getView call below depends on it.
        parseFile("UIData/StoreMain");
        name = "storeScreen";
        _setupLocal();
        // Reads the category from apiData["storeCategory"], so a caller must set that key before
        // constructing the screen.
        _setupItemList();
        _spawnDummy();
        addReturnCallback(new ButtonCallable(backCallback));
    }

    /// <summary>
    /// Builds a StoreRevealAnimation hidden at zero alpha, adds it to this window, then disposes it
    /// with false; it is never shown.
    /// </summary>
    private void _spawnDummy()
    {
        StoreRevealAnimation storeRevealAnimation = new StoreRevealAnimation(m_game);
        storeRevealAnimation.visible = false;
        storeRevealAnimation.alpha = 0f;
        addElement(storeRevealAnimation);
        storeRevealAnimation.dispose(false);
    }

    /// <summary>
    /// Highlights the category button whose CATEGORY_ID equals p_id. An unknown id falls back to
    /// button 0, for example p_id 13 gives button 3 while p_id 99 gives button 0.
    /// </summary>
    private void setCategory(int p_id)
    {
        if (m_category != null)
        {
            unselectCategory(m_category);
        }
        int num = 0;
        for (int i = 0; i < CATEGORY_ID.Length; i++)
        {
            if (CATEGORY_ID[i] == p_id)
            {
                num = i;
                break;
            }
        }
        m_category = (m_categoryTable.getView("categoryBtn." + num) as UIRadioButton);
        selectCategory(m_category);
    }

    /// <summary>
    /// Builds the visible list for a category key: the raw array from s_storeData, narrowed by the
    /// user's OTO data, then by the user's item records and unlock options, and finally handed to
    /// setStoreItems.
    /// </summary>
    private void _setupItemList(int p_category)
    {
        Array array = GetStoreState.s_storeData[p_category] as Array;
        // filterOTOItems returns a new collection; the two filters after it act on that collection
        // in place.
        Array items = GetStoreState.filterOTOItems(array, ((User)m_game.user).OTO);
        ((User)m_game.user).filterItemRecord(items);
        GetStoreState.filterUnlockOptions(items);
        setStoreItems(items, p_category);
    }

    private void _setupItemList()
    {
        // Unboxes the stored key, so a missing or non-integer entry throws here.
        m_categoryInt = RuntimeServices.UnboxInt32(BaseService.apiData["storeCategory"]);
        _setupItemList(m_categoryInt);
        setCategory(m_categoryInt);
    }

    /// <summary>
    /// Replaces the grid contents and selects an item. It uses apiData["startIndex"] to scroll,
    /// keeps the previous highlight when the same item sits at the same position, and re-enables
    /// the category buttons that onCategroyClicked turned off.
    /// </summary>
    public virtual void setStoreItems(Array p_items, int p_category)
    {
        m_categoryInt = p_category;
        // Filtering happens before the data is assigned, so duplicate energy items never reach the
        // table.
        filterEnergyItems(p_items);
        // The table is reset before the new data so old cells are not kept when the list is
        // shorter.
        m_pageTable.reset();
        m_pageTable.data = p_items;
        m_pageTable.draw();
        int num = 0;
        // With startIndex 4 the table starts from item 4 and the default selection becomes the
        // view "itemRoot.4,0". Without the key, "itemRoot.0,0" is used.
        object objectStartIndex = BaseService.apiData["startIndex"];
        if (null != objectStartIndex)
        {
            num = int.Parse(objectStartIndex.ToString());
            m_pageTable.startFrom(num);
            // Clears the whole apiData table, not only startIndex, so a pending storeCategory
            // entry is also dropped here.
            BaseService.apiData.Clear();
        }
        UIButton uIButton = m_pageTable.getView("itemRoot." + num + ",0") as UIButton;
        // The previous highlight survives only if the data now at that button's index is the same
        // object as m_selectedItem (compared with ==).
        if (null != m_item)
        {
            int index = m_pageTable.getIndex(m_item);
            object dataByIndex = m_pageTable.getDataByIndex(index);
            if (!(dataByIndex is StoreItemVo))
            {
                dataByIndex = RuntimeServices.Coerce(dataByIndex, typeof(StoreItemVo));
            }
            StoreItemVo y = (StoreItemVo)dataByIndex;
            if (y == m_selectedItem)
            {
                uIButton = m_item;
            }
        }
        // Selecting a cell also refreshes the description and the purchase button state;
        // onStoreItemClicked returns early if the chosen cell has no StoreItemVo.
        onStoreItemClicked(uIButton);
        // Puts back the click callbacks wiped by disableCategories after a category switch.
        enableCategories();
    }

    /// <summary>
    /// Keeps only the first item whose storeItemId is 27 to 31 and removes any later ones in place.
    /// For ids [5, 28, 30, 29] the result is [5, 28]. After a removal, i is stepped back so the
    /// element shifted into slot i is checked next.
    /// </summary>
    private void filterEnergyItems(Array p_items)
    {
        bool flag = false;
        int i = 0;
        while (i < p_items.Count)
        {
            object obj = p_items[i];
            if (!(obj is StoreItemVo))
            {
                obj = RuntimeServices.Coerce(obj, typeof(StoreItemVo));
            }
            StoreItemVo storeItemVo = (StoreItemVo)obj;
            if (storeItemVo.storeItemId >= 27L && storeItemVo.storeItemId <= 31L)
            {
                if (flag)
                {
                    p_items.Remove(storeItemVo);
                    // Removal is by value through Array.Remove, followed by decrementing i to undo
                    // the i++ below.
                    i--;
                }
                else
                {
                    flag = true;
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Wires the static parts of the screen: wallet counters, the category table and its draw
    /// callback, the swipe list with an empty data set, click handlers on every grid cell and the
    /// purchase button, and an initial highlight on category 0.
    /// </summary>
    private void _setupLocal()
    {
        // Creates the coin and diamond counters; either can still be null, hence the checks below.
        addCoinsAndDiamonds();
        Wallet wallet = ((User)m_game.user).wallet;
        if (null != m_diamonds)
        {
            m_diamonds.value = wallet.diamond;
        }
        if (null != m_coins)
        {
            m_coins.value = wallet.igc;
        }
        m_categoryTable = (getView("categoryTable") as UIPageTable);
        // Drawing calls drawCategroyElement once per name to set each localized label.
        m_categoryTable.data = CATEGORY_NAME;
        m_categoryTable.callback = new CallableAction(drawCategroyElement);
        m_categoryTable.draw();
        enableCategories();
        m_pageTable = (getView("pageTable") as UISwipeList);
        // An empty array is drawn first so the cell views exist before click callbacks are
        // attached below.
        m_pageTable.data = new object[0];
        m_pageTable.callback = new CallbackAdapter(drawPageElement);
        m_pageTable.draw();
        UIButton uIButton = null;
        // Cell views are named "itemRoot.i,j" for every hit target i and item slot j. Each one
        // gets onStoreItemClicked.
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                uIButton = (m_pageTable.getView("itemRoot." + i + "," + j) as UIButton);
                uIButton.addClickCallback(new ButtonCallable(onStoreItemClicked));
            }
        }
        m_numCoins = (getView("numCoins") as UILabel);
        m_description = (getView("itemDescription") as UILabel);
        (getView("panelButton") as UIButton).addClickCallback(new ButtonCallable(onPurchaseItem));
        // Starts on button 0; the constructor then moves the highlight with setCategory.
        m_category = (m_categoryTable.getView("categoryBtn.0") as UIRadioButton);
        selectCategory(m_category);
    }

    /// <summary>
    /// Removes all click callbacks from every category button so no second switch can start while
    /// store data is being fetched.
    /// </summary>
    private void disableCategories()
    {
        for (int i = 0; i < m_categoryTable.numElements; i++)
        {
            UIButton uIButton = m_categoryTable.getView("categoryBtn." + i) as UIButton;
            uIButton.wipeCallbacks();
        }
    }

    /// <summary>
    /// Gives every category button a click callback again. setStoreItems calls this once new data
    /// arrives.
    /// </summary>
    private void enableCategories()
    {
        for (int i = 0; i < m_categoryTable.numElements; i++)
        {
            UIButton uIButton = m_categoryTable.getView("categoryBtn." + i) as UIButton;
            uIButton.addClickCallback(new ActionCallable<UIRadioButton>(onCategroyClicked));
        }
    }

    /// <summary>
    /// Switches category: it drops the current cell highlight, marks the new button, locks the
    /// category row, stores the category key in apiData and sends GET_STOREDATA. Clicking the
    /// already-selected button does nothing. Cards (index 1) and Resources (index 2) can start
    /// their tutorial step once.
    /// </summary>
    private void onCategroyClicked(UIRadioButton p_button)
    {
        if (m_category == p_button)
        {
            return;
        }
        if (null != m_category)
        {
            unselectCategory(m_category);
        }
        m_category = p_button;
        if (null != m_category)
        {
            if (null != m_item)
            {
                // The last three characters of the cell name give "row,column", for example
                // "itemRoot.2,0" gives "2,0", so this relies on single-digit indices.
                string text3 = m_item.name.Substring(m_item.name.Length - 3);
                UIImage uIImage = m_pageTable.getView("selected." + text3) as UIImage;
                uIImage.visible = false;
                m_item = null;
                m_selectedItem = null;
            }
            selectCategory(m_category);
            // Disabled right after selection so no further clicks land until setStoreItems
            // re-enables them.
            disableCategories();
            // The button index is the last character of its name, for example "categoryBtn.2"
            // gives 2 and category key 11.
            string text = m_category.name.Substring(m_category.name.Length - 1);
            int num = UnityBuiltins.parseInt(text);
            // The key is written before the message so the request sees the new category.
            BaseService.apiData["storeCategory"] = CATEGORY_ID[num];
            m_game.handleMessage(0, GameState.GET_STOREDATA);
            m_categoryInt = CATEGORY_ID[num];
            // Tutorial calls are guarded both by the screen flag and by the tutorial's current
            // status.
            if (num == 1 && !m_fteCard && TutorialController.isStatus(Tutorial.BuyCards))
            {
                m_fteCard = true;
                TutorialController.run();
            }
            else if (num == 2 && !m_fteBoost && TutorialController.isStatus(Tutorial.BuyBoosts))
            {
                m_fteBoost = true;
                TutorialController.run();
            }
        }
    }

    /// <summary>
    /// Marks a category button selected and turns its label, found by the same trailing digit,
    /// white.
    /// </summary>
    private void selectCategory(UIRadioButton p_button)
    {
        p_button.selected = true;
        string text = (p_button.name).Substring(p_button.name.Length - 1);
        UILabel uILabel = (m_categoryTable.getView("categoryLabel." + text)) as UILabel;
        uILabel.color = ColorUtility.HexToRGB("0xFFFFFF");
    }

    /// <summary>
    /// Unmarks a category button and greys its label.
    /// </summary>
    private void unselectCategory(UIRadioButton p_button)
    {
        p_button.selected = false;
        string text = (p_button.name).Substring(p_button.name.Length - 1);
        UILabel uILabel = (m_categoryTable.getView("categoryLabel." + text)) as UILabel;
        uILabel.color = ColorUtility.HexToRGB("0x666666");
    }

    /// <summary>
    /// Makes a cell the current selection. It moves the selected and lighting images, fills the
    /// description with VIP values, and enables the purchase button only if the user meets the
    /// unlock level or the item has an unlock option. Cells without a StoreItemVo are ignored.
    /// </summary>
    private void onStoreItemClicked(UIButton p_button)
    {
        int index = m_pageTable.getIndex(p_button);
        StoreItemVo storeItemVo = m_pageTable.getDataByIndex(index) as StoreItemVo;
        if (null == storeItemVo)
        {
            return;
        }
        // Hides the old cell's images before the new ones are shown, because both use the same
        // "row,column" suffix scheme.
        if (null != m_item)
        {
            string text = m_item.name.Substring(m_item.name.Length - 3);
            UIImage uIImage = m_pageTable.getView("selected." + text) as UIImage;
            uIImage.visible = false;
            UIImage uIImage2 = m_pageTable.getView("lightingImage." + text) as UIImage;
            uIImage2.visible = false;
            m_selectedItem = null;
        }
        m_item = p_button;
        if (null != m_item)
        {
            string text2 = m_item.name.Substring(m_item.name.Length - 3);
            UIImage uIImage3 = m_pageTable.getView("selected." + text2) as UIImage;
            uIImage3.visible = true;
            UIImage uIImage4 = m_pageTable.getView("lightingImage." + text2) as UIImage;
            uIImage4.visible = true;
            m_selectedItem = storeItemVo;
        }
        if (null != m_item)
        {
            // Descriptions are looked up by id, for example item 128 uses TXT_STORE_DESC_128. X is
            // replaced by the VIP level and, for 128 and 129, Y by a remaining count.
            string text3 = string.Empty + storeItemVo.storeItemId;
            string @string = Localization.getString("TXT_STORE_DESC_" + text3);
            int vipLv = m_game.user.vipLv;
            if (text3 == "128")
            {
                @string = @string.Replace("X", vipLv.ToString());
                // Example: vipLv 6 gives table value 3; maxEnergy 24 gives (24 - 20) / 2 = 2, so Y
                // becomes 1.
                int num = (((User)m_game.user).maxEnergy - 20) / 2;
                int num2 = UnityBuiltins.parseInt(VIP_BUY_MAX_ENERGY_TIMES[vipLv]) - num;
                @string = @string.Replace("Y", num2.ToString());
            }
            else if (text3 == "129")
            {
                @string = @string.Replace("X", vipLv.ToString());
                // Example: vipLv 5 gives table value 3; deck.size 80 gives (80 - 70) / 5 = 2, so Y
                // becomes 1.
                int num3 = (((User)m_game.user).deck.size - 70) / 5;
                int num4 = UnityBuiltins.parseInt(VIP_BUY_MAX_CARD_SAPCE_TIMES[vipLv]) - num3;
                @string = @string.Replace("Y", num4.ToString());
            }
            else if (text3 == "123")
            {
                @string = @string.Replace("X", vipLv.ToString());
            }
            else if (text3 == "132")
            {
                @string = @string.Replace("X", vipLv.ToString());
            }
            m_description.text = @string;
        }
        // For a locked item that has an unlock option, the category's raw array in s_storeData is
        // filtered for energy items in place. The key comes from apiData["storeCategory"] or falls
        // back to m_categoryInt.
        int unlockLevel = storeItemVo.unlockLevel;
        bool flag = ((User)m_game.user).level >= unlockLevel;
        if (!flag && storeItemVo.unlockOptionId != 0)
        {
            int num5;
            if (null != BaseService.apiData["storeCategory"])
            {
                num5 = UnityBuiltins.parseInt(BaseService.apiData["storeCategory"].ToString());
            }
            else
            {
                num5 = m_categoryInt;
            }
            Array array = GetStoreState.s_storeData[num5] as Array;
            if (null != array)
            {
                filterEnergyItems(array);
            }
        }
        (getView("panelButton") as UIButton).enabled = ((flag || storeItemVo.unlockOptionId != 0) ? true : false);
    }

    /// <summary>
    /// Hides the selected and lighting images on every grid cell.
    /// </summary>
    private void _setAllUnSelected()
    {
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                UIImage uIImage = m_pageTable.getView("selected." + i + "," + j) as UIImage;
                uIImage.visible = false;
                UIImage uIImage2 = m_pageTable.getView("lightingImage." + i + "," + j) as UIImage;
                uIImage2.visible = false;
            }
        }
    }

    /// <summary>
    /// Confirm-popup callback for the full-storage warning; it sends the game to card control.
    /// </summary>
    private void toCardControl()
    {
        m_game.handleMessage(0, GameState.GOTO_CARDCONTROL);
    }

    /// <summary>
    /// Starts a purchase of m_selectedItem. When m_categoryInt is 3 or 4 and storage is full, it
    /// shows a warning with a way to card control and stops. Currency "1" (coins) and "3"
    /// (diamonds) show a confirm popup whose callback is openPopup. Currency "2" goes straight to
    /// the real-money path, or shows a cannot-buy popup when Environment.RMB_PURCHASE is off.
    /// </summary>
    private void onPurchaseItem(UIButton p_button)
    {
        ConfirmPopup confirmPopup = null;
        if (m_categoryInt == 3 || m_categoryInt == 4)
        {
            if (((User)m_game.user).storageCount >= ((User)m_game.user).maxStorage)
            {
                confirmPopup = (m_game.getUI().showScreenOver((int)UIScreen.ConfirmPopup) as ConfirmPopup);
                confirmPopup.setText(Localization.getString("TXT_LABEL_TIPS"), Localization.getString("TXT_LABLE_FULLCARD"));
                confirmPopup.setButtonText(Localization.getString("TXT_BUTTON_GODESK"),Localization.getString("TXT_BUTTON_CANCEL"));
                confirmPopup.addCallback(new ActionCallback(toCardControl));
                return;
            }
        }
        // The item is copied to m_itemData before the popup so the confirm callback buys what was
        // selected at this moment.
        m_itemData = m_selectedItem;
        string text = string.Empty + m_itemData.currencyType;
        if (text == "1" || text == "3")
        {
            confirmPopup = (m_game.getUI().showScreenOver((int)UIScreen.ConfirmPopup) as ConfirmPopup);
            string text2 = string.Empty;
            if (text == "1")
            {
                text2 = Localization.getString("TXT_LABEL_PURCHASECONFIRM1") + m_itemData.cost + Localization.getString("TXT_LABEL_PURCHASECONFIRM2") + Localization.getString("TXT_STORE_NAME_" + m_itemData.storeItemId) + Localization.getString("TXT_LABEL_PURCHASECONFIRM4");
                // The oneFree flag is set by drawPageElement during drawing, so this depends on
                // the item having been drawn.
                if (m_itemData.oneFree && !((User)m_game.user).isInActivity(Activity.DOUBLE_COIN))
                {
                    text2 += Localization.getString("TXT_LABEL_ONEFREETIPS");
                }
            }
            else
            {
                text2 = Localization.getString("TXT_LABEL_PURCHASECONFIRM1") + m_itemData.cost + Localization.getString("TXT_LABEL_PURCHASECONFIRM3") + Localization.getString("TXT_STORE_NAME_" + m_itemData.storeItemId) + Localization.getString("TXT_LABEL_PURCHASECONFIRM4");
                if (m_itemData.oneFree && !((User)m_game.user).isInActivity(Activity.DOUBLE_DIAMOND))
                {
                    text2 += Localization.getString("TXT_LABEL_ONEFREETIPS");
                }
                int num = (int)m_itemData.storeItemId;
                // Only ids 108 to 112 have a coin amount; other diamond items skip the cap
                // warning.
                if (null != ITEM_COINS[num])
                {
                    int num2 = RuntimeServices.UnboxInt32(ITEM_COINS[num]);
                    // Under an active double-diamond event a oneFree item counts double, for
                    // example item 109 adds 20000 instead of 10000 when checking the cap.
                    if (m_itemData.oneFree && ((User)m_game.user).isInActivity(Activity.DOUBLE_DIAMOND))
                    {
                        num2 *= 2;
                    }
                    if (((User)m_game.user).wallet.igc + num2 > ((User)m_game.user).wallet.maxCoins)
                    {
                        text2 += Localization.getString("TXT_POPUP_MAXGOLD2");
                    }
                }
            }
            confirmPopup.setText(Localization.getString("TXT_LABEL_PURCHASECONFIRM"), text2);
            // The confirm button leads to openPopup, which disables the purchase button and runs
            // buyItem.
            confirmPopup.addCallback(new ActionCallback(openPopup));
            // At most one tutorial step runs per popup; the cards step has priority over the
            // boosts step.
            if (!m_fteConfirmCard && TutorialController.isStatus(Tutorial.BuyCards))
            {
                m_fteConfirmCard = true;
                TutorialController.run();
            }
            else if (!m_fteConfirmBoost && TutorialController.isStatus(Tutorial.BuyBoosts))
            {
                m_fteConfirmBoost = true;
                TutorialController.run();
            }
        }
        else if (text == "2")
        {
            // Real-money items are refused with an info popup when RMB purchase is turned off in
            // the environment.
            if (!Environment.RMB_PURCHASE)
            {
                InfoPopup infoPopup = (m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup);
                infoPopup.showIcon(false);
                infoPopup.setContent(Localization.getString("TXT_POPUP_CANNOTBUY"));
            }
            else
            {
                onRealItemPurchased(m_itemData);
            }
        }
    }

    /// <summary>
    /// Adds a LoadingScreen to the UI over-layer and disables the purchase button.
    /// closeLoadingSpinner undoes both.
    /// </summary>
    private void showLoadingSpinner()
    {
        UILayer ui = m_game.getUI();
        m_loadScreen = new LoadingScreen();
        ui.overLayer.addElement(m_loadScreen);
        UIButton uIButton = (getView("panelButton") as UIButton);
        if (null != uIButton)
        {
            uIButton.enabled = false;
        }
    }

    /// <summary>
    /// Disables the purchase button so the same item cannot be bought twice while a request runs.
    /// </summary>
    private void disableButton()
    {
        UIButton uIButton = (getView("panelButton") as UIButton);
        if (null != uIButton)
        {
            uIButton.enabled = false;
        }
    }

    /// <summary>
    /// Called when a purchase round is finished; it only re-enables the purchase button.
    /// </summary>
    public virtual void onFinishBuy()
    {
        enableButton();
    }

    /// <summary>
    /// InfoPopup callback from popupSuccess; it continues the boosts tutorial if that step is
    /// active.
    /// </summary>
    public virtual void runFTE(UIButton p_button)
    {
        if (TutorialController.isStatus(Tutorial.BuyBoosts))
        {
            TutorialController.run();
        }
    }

    /// <summary>
    /// Shows a success popup for items 113, 114, 115, 128 and 129. For 128 and 129 it also rewrites
    /// the description with the new remaining count, using the same formulas as onStoreItemClicked.
    /// </summary>
    public virtual void popupSuccess()
    {
        long num = m_itemData.storeItemId;
        if (num == 113L || num == 114L || num == 115L || num == 128L || num == 129L)
        {
            InfoPopup infoPopup = (m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup);
            string @string = Localization.getString("TXT_LABEL_ONEFREETITLE");
            infoPopup.setContent(@string);
            infoPopup.addCallback(new ButtonCallable(runFTE));
        }
        if (num == 128L)
        {
            string string2 = Localization.getString("TXT_STORE_DESC_128");
            string2 = string2.Replace("X", m_game.user.vipLv.ToString());
            int num2 = (((User)m_game.user).maxEnergy - 20)/2;
            int num3 = UnityBuiltins.parseInt(VIP_BUY_MAX_ENERGY_TIMES[m_game.user.vipLv]) - num2;
            string2 = string2.Replace("Y", num3.ToString());
            m_description.text = string2;
        }
        if (num == 129L)
        {
            string string3 = Localization.getString("TXT_STORE_DESC_129");
            string3 = string3.Replace("X", m_game.user.vipLv.ToString());
            int num4 = (((User)m_game.user).deck.size - 70) / 5;
            int num5 = UnityBuiltins.parseInt(VIP_BUY_MAX_CARD_SAPCE_TIMES[m_game.user.vipLv]) - num4;
            string3 = string3.Replace("Y", num5.ToString());
            m_description.text = string3;
        }
    }

    /// <summary>
    /// Re-enables the purchase button if the view exists.
    /// </summary>
    public virtual void enableButton()
    {
        UIButton uIButton = (getView("panelButton") as UIButton);
        if (null != uIButton)
        {
            uIButton.enabled = true;
        }
    }

    /// <summary>
    /// Disposes and clears the spinner if one is up, then re-enables the purchase button.
    /// </summary>
    public virtual void closeLoadingSpinner()
    {
        if (null != m_loadScreen)
        {
            m_loadScreen.dispose();
            m_loadScreen = null;
        }
        UIButton uIButton = (getView("panelButton") as UIButton);
        if (null != uIButton)
        {
            uIButton.enabled = true;
        }
    }

    /// <summary>
    /// Starts a real-money purchase. It shows the spinner, applies the one-time offer limit for
    /// this item, then calls the service with the item id, a channel-specific callback, the user id
    /// and the OTO id. The OTO id is -1 when the item has no offer.
    /// </summary>
    private void onRealItemPurchased(StoreItemVo p_data)
    {
        showLoadingSpinner();
        Hashtable apiData = BaseService.apiData;
        string userId = ((BaseUser)m_game.user).userId.ToString();
        string text = string.Empty + p_data.storeItemId;
        StoreItemVo storeItemVo = p_data;
        int num = (int)p_data.storeItemId;
        int num2 = -1;
        // Writes otoId into apiData before the purchase call and walks the offer's added items for
        // an entry with this item's id.
        if (null != storeItemVo.oto)
        {
            OneTimeOfferVo oneTimeOfferVo = storeItemVo.oto as OneTimeOfferVo;
            apiData["otoId"] = oneTimeOfferVo.otoId;
            num2 = (int)oneTimeOfferVo.otoId;
            for (int i = 0; i < oneTimeOfferVo.addedItemList.length; i++)
            {
                OtoAddedItemVo otoAddedItemVo = (oneTimeOfferVo.addedItemList[i] as OtoAddedItemVo);
                if (num == otoAddedItemVo.itemId && !otoAddedItemVo.unlimited)
                {
                    // A limited entry with no purchases left stops here, closes the spinner and
                    // leaves the purchase button disabled.
                    if (otoAddedItemVo.limit <= 0)
                    {
                        closeLoadingSpinner();
                        UIButton uIButton = (getView("panelButton") as UIButton);
                        if (null != uIButton)
                        {
                            uIButton.enabled = false;
                        }
                        return;
                    }
                    // The local limit is reduced before the purchase result is known.
                    otoAddedItemVo.limit--;
                }
            }
        }
        // Only the "cps" and "lianyun" channel types start a purchase; for any other type no call
        // is made and the spinner stays up.
        if (Environment.getChannelType() == "cps")
        {
            // The "cps" result comes back through onPurchaseFinishedForAndroid with trade numbers
            // and a sign.
            ServiceLayer.getService().purchaseItem(text,new CallableAdapter(onPurchaseFinishedForAndroid),userId,num2);
        }
        else if (Environment.getChannelType() == "lianyun")
        {
            // The "lianyun" result comes back as a JSON string to onPurchaseFinishedForPayAug.
            ServiceLayer.getService().purchaseItem(text,new StringCallback(onPurchaseFinishedForPayAug),userId,num2);
        }
    }

    /// <summary>
    /// Confirm-popup callback: it disables the purchase button, then runs the VIP and balance
    /// checks in buyItem for m_itemData.
    /// </summary>
    private void openPopup()
    {
        disableButton();
        buyItem(m_itemData);
    }

    /// <summary>
    /// Handles the JSON result of a "lianyun" purchase. A status of "ok" on the Paojiao channel
    /// shows a notice, sets purchaseDown_paojiao and returns with the spinner closed. On other
    /// channels it reports the order to the game through BUY_ITEM and counts the item on the user.
    /// Any other status just closes the spinner.
    /// </summary>
    private void onPurchaseFinishedForPayAug(string message)
    {
        UnityEngine.Debug.Log("StoreScreen: " + message);
        Hashtable hashtable = (MiniJSON.MiniJSON.jsonDecode(message) as Hashtable);
        string text;
        // A missing status becomes an empty string, which falls through to closing the spinner.
        if (hashtable["status"] != null)
        {
            text = hashtable["status"].ToString();
        }
        else
        {
            text = string.Empty;
        }
        Hashtable hashtable3 = null;
        if (text == "ok")
        {
            if (Environment.getChannel () == "Paojiao")
            {
                closeLoadingSpinner();
                ErrorPopup errorPopup = new ErrorPopup(m_game, string.Empty, Localization.getString("TXT_PAOJIAO_PURCHASE"), true);
                errorPopup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
                m_game.getUI().errorLayer.addElement(errorPopup);
                m_game.purchaseDown_paojiao = true;
                return;
            }
            else
            {
                // Order and item ids come from AppStoreProxy, not from the callback message, and
                // apiData is cleared first so no stale fields travel with the request.
                hashtable3 = BaseService.apiData;
                hashtable3.Clear();
                hashtable3["userId"] = ((BaseUser)m_game.user).userId;
                hashtable3["orderId"] = AppStoreProxy.orderId;
                hashtable3["storeItemId"] = AppStoreProxy.storeItemId;
                hashtable3["currencyType"] = "2";
                hashtable3["type"] = "server";
				// The item record is incremented right after sending the message, without waiting
				// for a server answer.
				m_game.handleMessage(0, GameState.BUY_ITEM);
				((User)m_game.user).incrementItemList(UnityBuiltins.parseInt(AppStoreProxy.storeItemId));
            }
        }
        // Reached on failure and on the non-Paojiao success path.
        closeLoadingSpinner();
    }

    /// <summary>
    /// Handles the "cps" purchase result. On success it clears apiData, fills it with the trade
    /// data, currencyType "2" and type "server", sends BUY_ITEM and increments the user's item
    /// record. The spinner is closed in both cases.
    /// </summary>
    private void onPurchaseFinishedForAndroid(string outradeNo, string tradeNo, string sign, bool isSuccess, string itemId)
    {
        if (isSuccess)
        {
            UnityEngine.Debug.Log (" ====================== Purchase finished ====================== ");
            Hashtable apiData = BaseService.apiData;
            apiData.Clear();
            apiData["userId"] = ((BaseUser)m_game.user).userId;
            apiData["out_trade_no"] = outradeNo;
            apiData["trade_no"] = tradeNo;
            apiData["sign"] = sign;
            apiData["storeItemId"] = itemId;
            apiData["type"] = "server";
            apiData["currencyType"] = "2";
			m_game.handleMessage(0, GameState.BUY_ITEM);
			((User)m_game.user).incrementItemList(UnityBuiltins.parseInt(itemId));
        }
        else
        {
            UnityEngine.Debug.Log (" ====================== Purchase failed ====================== ");
        }
        closeLoadingSpinner();
    }

    /// <summary>
    /// Same flow as the Android handler but carries a receipt instead of trade numbers.
    /// </summary>
    private void onPurchaseFinishedForIOS(string itemId, bool isSuccess, string receipt)
    {
        if (isSuccess)
        {
            UnityEngine.Debug.Log (" ====================== Purchase finished ====================== ");
            Hashtable apiData = BaseService.apiData;
            apiData.Clear();
            apiData["userId"] = ((BaseUser)m_game.user).userId;
            apiData["storeItemId"] = itemId;
            apiData["type"] = "server";
            apiData["receipt"] = receipt;
            apiData["currencyType"] = "2";
            m_game.handleMessage(0, GameState.BUY_ITEM);
            ((User)m_game.user).incrementItemList(UnityBuiltins.parseInt(itemId));
        }
        else
        {
            UnityEngine.Debug.Log (" ====================== Purchase failed ====================== ");
        }
        closeLoadingSpinner();
    }

    /// <summary>
    /// Final checks for coin and diamond purchases. Items 128, 129, 123 and 132 are refused when
    /// their VIP table entry at the user's level is "0". Otherwise the cost is compared with the
    /// coins (currencyType 1) or diamonds (any other type). If the balance is too low, an error
    /// message is sent and the button re-enabled; otherwise purchaseItemByDiamondOrCoin runs.
    /// </summary>
    private void buyItem(StoreItemVo p_data)
    {
        StoreItemVo storeItemVo = p_data;
        int num = (int)storeItemVo.cost;
        int vipLv = m_game.user.vipLv;
        string text = string.Empty + storeItemVo.storeItemId;
        bool flag = false;
        // The VIP tables are indexed by vipLv, so a level above 13 throws here.
        if (text == "128")
        {
            string text2 = VIP_BUY_MAX_ENERGY_TIMES[vipLv];
            if (text2 == "0")
            {
                popupError();
                enableButton();
                flag = true;
            }
        }
        else if (text == "129")
        {
            string text3 = VIP_BUY_MAX_CARD_SAPCE_TIMES[vipLv];
            if (text3 == "0")
            {
                popupError();
                enableButton();
                flag = true;
            }
        }
        else if (text == "123")
        {
            string text4 = VIP_BUY_DIAMOND_CARD_TIMES[vipLv];
            if (text4 == "0")
            {
                popupError();
                enableButton();
                flag = true;
            }
        }
        else if (text == "132")
        {
            string text5 = VIP_BUY_ORANGE_CARD_TIMES[vipLv];
            if (text5 == "0")
            {
                popupError();
                enableButton();
                flag = true;
            }
        }
        // flag is set only by a VIP refusal; that path has already re-enabled the button.
        if (!flag)
        {
            // Example: cost 2000 with 1500 coins sends ERROR_NOCOINS; with 2500 coins the purchase
            // request goes out.
            if (storeItemVo.currencyType == 1)
            {
                int igc = ((User)m_game.user).wallet.igc;
                if (num > igc)
                {
                    m_game.handleMessage(0, GameState.ERROR_NOCOINS);
                    enableButton();
                }
                else
                {
                    purchaseItemByDiamondOrCoin(storeItemVo);
                }
            }
            else
            {
                int diamond = ((User)m_game.user).wallet.diamond;
                if (num > diamond)
                {
                    m_game.handleMessage(0, GameState.ERROR_NODIAMONDS);
                    enableButton();
                }
                else
                {
                    purchaseItemByDiamondOrCoin(storeItemVo);
                }
            }
        }
    }

    /// <summary>
    /// Shows the not-enough-VIP error on the error layer and disposes the spinner if one exists.
    /// </summary>
    private void popupError()
    {
        ErrorPopup errorPopup = new ErrorPopup(m_game, "Error", Localization.getString("TXT_LABEL_NOT_ENOUGH_VIP"), true);
        errorPopup.showIcon(false);
        errorPopup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
        m_game.getUI().errorLayer.addElement(errorPopup);
        if (null != m_loadScreen)
        {
            m_loadScreen.dispose();
        }
    }

    /// <summary>
    /// Sends a coin or diamond purchase to the game as a BUY_ITEM message with client-type fields.
    /// </summary>
    private void purchaseItemByDiamondOrCoin(StoreItemVo p_data)
    {
        StoreItemVo storeItemVo = p_data;
        int num = (int)storeItemVo.storeItemId;
        Hashtable apiData = BaseService.apiData;
        // apiData is cleared first so fields left from a category switch or an earlier purchase
        // are not sent.
        apiData.Clear();
        apiData["userId"] = ((BaseUser)m_game.user).userId;
        apiData["storeItemId"] = num;
        apiData["type"] = "client";
        // For one-time offers the otoId is added and the local limit of the matching limited entry
        // is reduced. Unlike the real-money path, there is no check here for a limit already at
        // zero.
        if (null != storeItemVo.oto)
        {
            OneTimeOfferVo oneTimeOfferVo = (storeItemVo.oto as OneTimeOfferVo);
            apiData["otoId"] = oneTimeOfferVo.otoId;
            for (int i = 0; i < oneTimeOfferVo.addedItemList.length; i++)
            {
                OtoAddedItemVo otoAddedItemVo = (oneTimeOfferVo.addedItemList[i] as OtoAddedItemVo);
                if (num == otoAddedItemVo.itemId && !otoAddedItemVo.unlimited)
                {
                    otoAddedItemVo.limit--;
                }
            }
        }
		m_game.handleMessage(0, GameState.BUY_ITEM);
    }

    /// <summary>
    /// Table callback that sets each category label from its name, uppercased into a TXT_STORE_
    /// key.
    /// </summary>
    private void drawCategroyElement(object p_data, int p_index)
    {
        UILabel uILabel = (m_categoryTable.getView("categoryLabel." + p_index) as UILabel);
        uILabel.text = Localization.getString("TXT_STORE_" + p_data.ToString().ToUpper());
    }

    /// <summary>
    /// Swipe-list callback that fills one cell, addressed by "set,index", from a StoreItemVo. It
    /// sets the highlight, lock state, price layout by currency, icon image and size, name labels,
    /// bonus subtitle, sale and double-event badges, and the lock description. It also writes
    /// storeItemVo.oneFree, which onPurchaseItem later reads.
    /// </summary>
    private new void drawPageElement(object p_data, int p_set, int p_index)
    {
        // All cell views share this suffix, for example set 1 index 0 gives "cost.1,0".
        string text = string.Empty + p_set + "," + p_index;
        UILabel uILabel = (m_pageTable.getView("cost." + text) as UILabel);
        UILabel uILabel2 = (m_pageTable.getView("name." + text) as UILabel);
        UIImage uIImage = (m_pageTable.getView("green_wood." + text) as UIImage);
        UILabel uILabel3 = (m_pageTable.getView("green_wood_name." + text) as UILabel);
        UIImage uIImage2 = (m_pageTable.getView("purple_gift." + text) as UIImage);

        UILabel uILabel4 = (m_pageTable.getView("name_add." + text) as UILabel);
        UIImage uIImage3 = (m_pageTable.getView("nameAddImg." + text) as UIImage);
        UIImage uIImage4 = (m_pageTable.getView("coinIcon." + text) as UIImage);
        UIImage uIImage5 = (m_pageTable.getView("cardIcon." + text) as UIImage);
        UIButton uIButton = (m_pageTable.getView("lock." + text) as UIButton);
        UILabel uILabel5 = (m_pageTable.getView("lockLevel." + text) as UILabel);
        UIContainer uIContainer = (m_pageTable.getView("lockPositioner." + text) as UIContainer);
        UIImage uIImage6 = (m_pageTable.getView("selected." + text) as UIImage);
        UIImage uIImage7 = (m_pageTable.getView("lightingImage." + text) as UIImage);
        UIImage uIImage8 = (m_pageTable.getView("sale." + text) as UIImage);
        UIImage uIImage9 = (m_pageTable.getView("salePrice." + text) as UIImage);
        UILabel uILabel6 = (m_pageTable.getView("salePriceLabel." + text) as UILabel);
        UIImage uIImage10 = (m_pageTable.getView("moreCoins." + text) as UIImage);
        UIImage uIImage11 = (m_pageTable.getView("oneFree." + text) as UIImage);
        UIImage uIImage12 = (m_pageTable.getView("locking." + text) as UIImage);
        UILabel uILabel7 = (m_pageTable.getView("locklabel." + text) as UILabel);
        StoreItemVo storeItemVo = p_data as StoreItemVo;
        string text2 = string.Empty + (p_data as StoreItemVo).cost;
        string text3 = string.Empty + storeItemVo.orgCost;
        string text4 = string.Empty + storeItemVo.storeItemId;
        string text5 = string.Empty + storeItemVo.currencyType;
        int unlockLevel = storeItemVo.unlockLevel;
        // Matching by storeItemId restores the highlight when the list is redrawn with new
        // objects.
        if (null != m_selectedItem && storeItemVo.storeItemId == m_selectedItem.storeItemId)
        {
            uIImage6.visible = true;
            uIImage7.visible = true;
        }
        else
        {
            uIImage6.visible = false;
            uIImage7.visible = false;
        }
        // Three lock states: level reached hides the lock; no unlock option shows the lock centred
        // with the required level; otherwise the lock shows the level and the unlock option's
        // price.
        if (((User)m_game.user).level >= unlockLevel)
        {
            uIButton.visible = false;
            uIImage4.visible = true;
        }
        else if (storeItemVo.unlockOptionId == 0)
        {
            // dock values are layout codes passed to the UI system as they are.
            uIButton.visible = true;
            uIButton.dock = "CYS";
            uIImage4.visible = false;
            uIContainer.dock = "C";
            uILabel5.text = Localization.getString("TXT_LABEL_LEVEL") + ": " + unlockLevel;
        }
        else
        {
            int num2;
            if (null != BaseService.apiData["storeCategory"])
            {
                num2 = UnityBuiltins.parseInt(BaseService.apiData["storeCategory"].ToString());
            }
            else
            {
                num2 = m_categoryInt;
            }
            Array array = GetStoreState.s_storeData[num2] as Array;
            if (null != array)
            {
                // The unlock option is looked up in the category's raw data, with the key taken
                // from apiData["storeCategory"] or m_categoryInt. If none is found, the lock keeps
                // its previous state.
                StoreItemVo storeItemVo2 = GetStoreState.findUnlockOption(array, (int)storeItemVo.unlockOptionId);
                if (null != storeItemVo2)
                {
                    uIButton.visible = true;
                    uIImage4.visible = true;
                    uIButton.y = uIImage4.y;
                    uIContainer.dock = "T";
                    uILabel5.text = Localization.getString("TXT_LABEL_LEVEL") + ": " + unlockLevel + "\n" + "¥" + storeItemVo2.cost + ".00";
                }
            }
        }
        // currencyType "1" shows the coin icon, "2" shows no icon and a price in yuan, and "3"
        // shows the diamond icon, each with its own label position.
        if (text5 == "1")
        {
            uIImage4.image = "HUD/V2/Money";
            uIImage4.height = 28f;
            uILabel.text = string.Empty + text2;
            uILabel.x = 20f;
            uILabel.y = 230f;
        }
        else if (text5 == "2")
        {
            uIImage4.image = string.Empty;
            uILabel.text = text2 + " 元";
            uILabel.x = 100f;
            uILabel.y = 230f;
            uILabel.dock = "CX";
        }
        else if (text5 == "3")
        {
            uIImage4.image = "HUD/V2/Diamond";
            uIImage4.height = 24f;
            uILabel.text = string.Empty + text2;
            uILabel.x = 20f;
            uILabel.y = 228f;
        }
        // Without s_imageList the card icon keeps whatever it showed before.
        if (null != s_imageList)
        {
            // Default image when the map has no entry for this id; each known image gets a fixed
            // width and height, and anything else is sized 184 by 189.
            string text6 = "Card Pieces/Card_Back_LG";
            if (null != s_imageList[text4])
            {
                text6 = s_imageList[text4].ToString();
            }
            if (text6 == "Store/V2/shop_icon_diamond")
            {
                uIImage5.width = 188f;
                uIImage5.height = 141f;
            }
            else if (text6 == "Store/V2/shop_icon_diamond2")
            {
                uIImage5.width = 168f;
                uIImage5.height = 126f;
            }
            else if (text6 == "Store/V2/shop_icon_diamond3")
            {
                uIImage5.width = 173f;
                uIImage5.height = 130f;
            }
            else if (text6 == "Store/V2/shop_icon_diamond4")
            {
                uIImage5.width = 188f;
                uIImage5.height = 141f;
            }
            else if (text6 == "Card Pieces/Card_Back_LG")
            {
                uIImage5.width = 100f;
                uIImage5.height = 133f;
            }
            else if (text6 == "Store/V2/shop_icon_coin")
            {
                uIImage5.width = 125f;
                uIImage5.height = 94f;
            }
            else if (text6 == "Store/V2/shop_icon_coin2" || text6 == "Store/V2/shop_icon_coin3" || text6 == "Store/V2/shop_icon_coin4")
            {
                uIImage5.width = 188f;
                uIImage5.height = 141f;
            }
            else if (text6 == "Store/V2/shop_icon_strength" || text6 == "Store/V2/shop_icon_card")
            {
                uIImage5.width = 188f;
                uIImage5.height = 141f;
            }
            else if (text6 == "Store/V2/card_green" || text6 == "Store/V2/card_purple" || text6 == "Store/V2/card_red")
            {
                uIImage5.width = 224f;
                uIImage5.height = 118f;
            }
            else if (text6 == "Store/V2/shop_icon_speaker_1" || text6 == "Store/V2/shop_icon_speaker_2" || text6 == "Store/V2/shop_icon_speaker_3")
            {
                uIImage5.width = 188f;
                uIImage5.height = 141f;
            }
            else if (text6 == "Store/V2/bag_green" || text6 == "Store/V2/bag_purple" || text6 == "Store/V2/bag_red")
            {
                uIImage5.width = 199f;
                uIImage5.height = 144f;
            }
            else if (text6 == "Store/V2/diamond_player" || text6 == "Store/V2/green_player" || text6 == "Store/V2/orange_player")
            {
                uIImage5.width = 163f;
                uIImage5.height = 163f;
            }
            else if (text6 == "Store/V2/purple_player" || text6 == "Store/V2/red_player")
            {
                uIImage5.width = 163f;
                uIImage5.height = 163f;
            }
            else
            {
                uIImage5.width = 184f;
                uIImage5.height = 189f;
            }
            uIImage5.image = text6;
            uIImage5.dock = "C";
        }
        uILabel2.text = Localization.getString("TXT_STORE_NAME_" + text4);
        uILabel3.text = Localization.getString("TXT_STORE_NAME_" + text4);
        // The green_wood and purple_gift images are shown only for items 102 and 105.
        if (storeItemVo.storeItemId == 102L || storeItemVo.storeItemId == 105L)
        {
            uIImage.visible = true;
            uIImage2.visible = true;
        }
        else
        {
            uIImage.visible = false;
            uIImage2.visible = false;
        }
        // In category 10 the subtitle is the description text between "－" and the following "。".
        // For "A－B。C" it is "B". The full stop must come after the dash for Substring to get a
        // valid length.
        if (m_categoryInt == 10)
        {
            string string2 = Localization.getString("TXT_STORE_DESC_" + text4);
            int num3 = string2.IndexOf("。");
            int num4 = string2.IndexOf("－");
            if (num4 != -1)
            {
                uILabel4.text = string2.Substring(num4 + 1, num3 - num4 - 1);
                uIImage3.visible = true;
            }
            else
            {
                uILabel4.text = " ";
                uIImage3.visible = false;
            }
        }
        else
        {
            uILabel4.text = " ";
            uIImage3.visible = false;
        }
        // Items with a one-time offer show the sale badge and the sale price image.
        bool flag = null != storeItemVo.oto;
        uIImage8.visible = flag;
        uIImage9.visible = flag;
        uIImage10.visible = false;
        // Items 13 to 17 always show the sale and moreCoins badges, offer or not.
        if (storeItemVo.storeItemId == 13L || storeItemVo.storeItemId == 14L || storeItemVo.storeItemId == 15L || storeItemVo.storeItemId == 16L || storeItemVo.storeItemId == 17L)
        {
            uIImage8.visible = true;
            uIImage10.visible = true;
        }
        // With an offer, the main label shows the original cost and the sale label the current
        // cost. Non-coin prices get "¥" and ".00", for example orgCost 30 becomes "¥30.00".
        if (flag)
        {
            uILabel.text = ((!(text5 == "1")) ? "¥" : string.Empty) + text3 + ((!(text5 == "1")) ? ".00" : string.Empty);
            uILabel6.text = ((!(text5 == "1")) ? "¥" : string.Empty) + text2 + ((!(text5 == "1")) ? ".00" : string.Empty);
        }
        // oneFree is reset on every draw so the flag follows the current activity state.
        storeItemVo.oneFree = false;
        uIImage11.visible = false;
        if (storeItemVo.currencyType == 1 && ((User)m_game.user).isInActivity(Activity.DOUBLE_COIN) || storeItemVo.currencyType == 3 && ((User)m_game.user).isInActivity(Activity.DOUBLE_DIAMOND))
        {
            // Excluded ids never get the oneFree badge, even during a matching double event.
            if (storeItemVo.storeItemId != 123L && storeItemVo.storeItemId != 128L && storeItemVo.storeItemId != 129L && storeItemVo.storeItemId != 116L && storeItemVo.storeItemId != 117L && storeItemVo.storeItemId != 118L && storeItemVo.storeItemId != 132L)
            {
                storeItemVo.oneFree = true;
                uIImage11.visible = true;
            }
        }


		// Items 123, 132, 128 and 129 show a lock description from TXT_STORE_LOCK_DESC_ plus the
		// id; every other item clears it.
		if(storeItemVo.storeItemId == 123L || storeItemVo.storeItemId == 132L || storeItemVo.storeItemId == 128L 
		   ||storeItemVo.storeItemId == 129L)
		{
			string text8 = Localization.getString("TXT_STORE_LOCK_DESC_" + text4);
			uILabel7.text = text8;
			uIImage12.visible = true;
		}
		else
		{
			uILabel7.text = string.Empty;
			uIImage12.visible = false;
		}
    }

    /// <summary>
    /// Drops view references, resets s_fromScreen so the next store opening starts without an
    /// origin, then disposes the window with both flags true.
    /// </summary>
    public override void dispose()
    {
        m_numCoins = null;
        m_pageNum = null;
        m_pageTable = null;
        m_categoryTable = null;
        m_category = null;
        m_item = null;
        m_panel = null;
        m_description = null;
        s_fromScreen = FromScreen.NONE;
        dispose(true, true);
    }

    /// <summary>
    /// Sets the counters to the old coin and diamond values, then ticks them to the current wallet
    /// values so the change after a purchase is animated.
    /// </summary>
    public virtual void refreshBottom(int p_oldCoin, int p_oldDiamond)
    {
        Wallet wallet = ((User)m_game.user).wallet;
        if (null != m_diamonds)
        {
            m_diamonds.value = p_oldDiamond;
            m_diamonds.tickToValue(wallet.diamond);
        }
        if (null != m_coins)
        {
            m_coins.value = p_oldCoin;
            m_coins.tickToValue(wallet.igc);
        }
    }

    /// <summary>
    /// Gives access to the item captured at purchase time.
    /// </summary>
    public virtual StoreItemVo itemData
    {
        get
        {
            return m_itemData;
        }
        set
        {
            m_itemData = value;
        }
    }

    /// <summary>
    /// Runs the base update, then starts the cards tutorial step, or else the boosts step, at most
    /// once each for this screen's lifetime.
    /// </summary>
    public override void update()
	{
		base.update ();
		if (!m_fte && TutorialController.isStatus (Tutorial.BuyCards)) {
			m_fte = true;
			TutorialController.run ();
		} else if (!m_fte2 && TutorialController.isStatus (Tutorial.BuyBoosts)) {
			m_fte2 = true;
			TutorialController.run ();
		}
	}

    /// <summary>
    /// Shows or hides the currency icon on every grid cell.
    /// </summary>
    private void _setCostVisible(bool p_visible)
    {
        for (int i = 0; i < m_pageTable.numHitTargets; i++)
        {
            for (int j = 0; j < m_pageTable.numItems; j++)
            {
                UIImage uIImage4 = m_pageTable.getView("coinIcon." + i + "," + j) as UIImage;
                uIImage4.visible = p_visible;
            }
        }
    }

    /// <summary>
    /// Sets swipe permissions from m_defaultClick. Right is blocked at index 0, and left is blocked
    /// inside the last three data entries. With 7 entries, left is blocked for indices 4, 5 and 6.
    /// </summary>
    private void _cannotSwipe()
    {
        if (m_defaultClick == 0)
        {
            UnityEngine.Debug.Log("Can not move to the right");
            m_pageTable.canMoveRight = false;
        }
        else
        {
            m_pageTable.canMoveRight = true;
        }
        if (m_defaultClick < m_pageTable.data.length && m_defaultClick >= m_pageTable.data.length - 3)
        {
            UnityEngine.Debug.Log("Can not move to the left");
            m_pageTable.canMoveLeft = false;
        }
        else
        {
            m_pageTable.canMoveLeft = true;
        }
    }

    /// <summary>
    /// Moves m_defaultClick by one page of 3 in the swipe direction and keeps it inside the data.
    /// Then, if the table allows it, it selects the item at the new index.
    /// </summary>
    private void _calculatePos(MoveDirection p_moveDirection)
    {
        UnityEngine.Debug.Log("p_moveDirection:" + p_moveDirection);
        if (p_moveDirection == MoveDirection.LEFT)
        {
            // Example with 7 entries: 3 becomes 6; from 6 it would be 9, past index 6, so it goes
            // back to 6.
            m_defaultClick += 3;
            if (m_defaultClick > m_pageTable.data.length - 1)
            {
                m_defaultClick -= 3;
            }
        }
        else if (p_moveDirection == MoveDirection.RIGHT)
        {
            // Moving right below 0 clamps to 0, for example 2 becomes 0.
            m_defaultClick -= 3;
            if (m_defaultClick < 0)
            {
                m_defaultClick = 0;
            }
        }
        UnityEngine.Debug.Log(m_defaultClick);
        if (m_pageTable.canSwitchLight())
        {
            _clickDefault(m_pageTable.getView("itemRoot." + m_defaultClick + "," + 0) as UIButton);
        }
    }

    /// <summary>
    /// Makes the data at m_defaultClick the selection. It sets the plain description without X or Y
    /// replacement, applies the same unlock-option filtering as onStoreItemClicked, and enables the
    /// purchase button by the same rule.
    /// </summary>
    private void _clickDefault(UIButton p_button)
    {
        int index = m_defaultClick;
        StoreItemVo storeItemVo = m_pageTable.getDataByIndex(index) as StoreItemVo;
        if (null == storeItemVo)
        {
            return;
        }
        m_selectedItem = storeItemVo;
        string text = string.Empty + storeItemVo.storeItemId;
        m_description.text = Localization.getString("TXT_STORE_DESC_" + text);
        int unlockLevel = storeItemVo.unlockLevel;
        bool flag = ((User)m_game.user).level >= unlockLevel;
        if (!flag && storeItemVo.unlockOptionId != 0)
        {
            int num2;
            if (null != BaseService.apiData["storeCategory"])
            {
                num2 = UnityBuiltins.parseInt(BaseService.apiData["storeCategory"].ToString());
            }
            else
            {
                num2 = m_categoryInt;
            }
            Array array = GetStoreState.s_storeData[num2] as Array;
            if (null != array)
            {
                filterEnergyItems(array);
            }
        }
        (getView("panelButton") as UIButton).enabled = ((flag || storeItemVo.unlockOptionId != 0) ? true : false);
    }

    /// <summary>
    /// Shows lightImage p_turnOnNum and hides the other two of lightImage0 to lightImage2. A number
    /// outside 0 to 2 hides all three.
    /// </summary>
    private void _switchTheLight(int p_turnOnNum)
    {
        UIImage uIImage = null;
        for (int i = 0; i < 3; i++)
        {
            uIImage = getView("lightImage" + i) as UIImage;
            if (i == p_turnOnNum)
            {
                uIImage.visible = true;
            }
            else
            {
                uIImage.visible = false;
            }
        }
    }
}
