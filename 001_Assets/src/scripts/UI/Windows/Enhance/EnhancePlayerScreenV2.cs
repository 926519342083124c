/*
 * Lets the player pick up to one gear card per slot (head, wrist, shoes) for the player card in
 * s_selectedPlayerCard, then sends the equip and unequip changes through the game's message flow.
 * _setupLocal loads the deck's gear, sorts it by tier, and puts the already equipped cards in
 * front. It then splits the gear into three swipe lists, shows only the list for the static
 * m_selectedEquipType, and seeds m_selected with the current equipment. Clicks on cards and type
 * buttons update m_selected and the slot icons at the top. Leaving by the return or close button
 * runs enhancePlayer, which works out which cards to take off and put on and stores them in the
 * deck's apiData. The server callbacks onTakeoffFinished and onFinishEnhancePlayer then apply the
 * result to the player card, or revert it if the request failed.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class EnhancePlayerScreenV2 : UIEADBarWindow {
    /// <summary>
    /// Set by the return button and cleared by the close button; onFinishEnhancePlayer navigates to
    /// the equipment screen only when it is true.
    /// </summary>
    private bool m_isBack = false;
    private bool m_isDeck = false;

    /// <summary>
    /// One-based slot type (1 = head, 2 = wrist, 3 = shoes) used as
    /// m_equipmentsTables[m_selectedEquipType - 1]. It is static, so it must already hold 1..3 when
    /// the constructor runs, and it keeps its value between instances.
    /// </summary>
    public static int m_selectedEquipType;
    private UISwipeList m_equipmentsTable;

    private Array m_allEquipments = new Array();
    /// <summary>
    /// Three slots, filled in _setupLocal with the head, wrist and shoes swipe lists in that order.
    /// </summary>
    private Array m_equipmentsTables = new Array(new object[3]);

    /// <summary>
    /// Membership set of chosen cards, keyed by card object; the stored value is always true and
    /// only the presence of a key is tested.
    /// </summary>
    public Hashtable m_selected = new Hashtable();

    private GearCard m_preSelectedCard;          // record the current pre-selected equipment
    private UIButton m_preSeletedBtn;            // record the current selected button, record it for empty selected data.
    private static int EQUIP_TYPE_COUNT = 3;
    /// <summary>
    /// Current equipment of s_selectedPlayerCard, indexed by subtype - 1; a null slot means nothing
    /// is equipped there.
    /// </summary>
    public static Array s_selectedEquipments = new Array();
    public static PlayerCard s_selectedPlayerCard;
    /// <summary>
    /// Three-slot result built by enhancePlayer and applied to the player card only when the server
    /// reports success.
    /// </summary>
    private Array m_copySelectedEquipments = new Array();
    /// <summary>
    /// Handed to EquipmentScreenV2.prevScreen when returning to the equipment screen; dispose
    /// resets it.
    /// </summary>
    public static string prevEquipScreen = string.Empty;
    
    public EnhancePlayerScreenV2(GameMain p_game) : base(p_game) {
        ((UIContainer)this).parseFile ("UIData/EnhancePlayerScreenV2");
        ((UIElement)this).name = "enhancePlayerScreenV2";

        // _setupLocal must run before _addListener, because the listeners are attached to the
        // swipe lists that _setupLocal stores in m_equipmentsTables.
        _setupLocal ();
        _addListener ();
    }

    virtual protected void _setupLocal() {
        EnhancePlayerScreenV2 t = this;
        ((UIWindowWithBar)this).showPolish = false;
        ((UIEADBarWindow)this).addCoinsAndDiamonds();
        // The same Array is sorted in place and then has the equipped cards prepended, so the
        // equipped cards come first regardless of their tier.
        m_allEquipments = ((User)m_game.user).deck.getDeckCards(3, 
                                                                    3, 
                                                                    m_isDeck);
        t.sortEquipmetnsByTier(m_allEquipments);
        m_allEquipments = t.concatEquippedEquipments(s_selectedEquipments, m_allEquipments);

        UISwipeList headList = (((UIContainer)this).getView ("equipmentList1") as UISwipeList);
        UISwipeList wristList = (((UIContainer)this).getView ("equipmentList2") as UISwipeList);
        UISwipeList shoseList = (((UIContainer)this).getView ("equipmentList3") as UISwipeList);

        m_equipmentsTables[0] = headList;
        m_equipmentsTables[1] = wristList;
        m_equipmentsTables[2] = shoseList;

        // Each call also marks every equipped card in m_selected and sets emptyText from its own
        // result, so after these three calls emptyText reflects the shoes list until it is
        // recomputed below.
        headList.data = getEquipmentsByType (1, m_allEquipments, true);
        wristList.data = getEquipmentsByType (2, m_allEquipments, true);
        shoseList.data = getEquipmentsByType (3, m_allEquipments, true);

        // All three lists share one drawing callback, which always draws into the currently
        // visible list.
        headList.callback = new CallbackAdapter(drawEquipment);
        wristList.callback = new CallbackAdapter(drawEquipment);
        shoseList.callback = new CallbackAdapter(drawEquipment);
        
        ((UIContainer)headList).visible = false;
        ((UIContainer)wristList).visible = false;
        ((UIContainer)shoseList).visible = false;
        ((UIContainer)(m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList)).visible = true;
        (m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList).draw();
        
        // Records which card of the visible list is already selected, so that selectCard can
        // replace it when another card is chosen.
        m_preSelectedCard = t.getPreSelectedCard(m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList);
        t.initEquipementTypeIcons();
        t.setButtonImage("equipmentBackground"  + m_selectedEquipType, "Card/Equipment/SelectLight");
        // Recomputed here for the visible list, because getEquipmentsByType left it reflecting
        // whichever type it ran for last.
        UILabel emptyText = ((((UIContainer)this).getView ("emptyText") as UILabel));
        ((UIContainer)emptyText).visible = ((m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList).data.length == 0) ? true : false;
        (((UIContainer)this).getView("storeButton") as UIButton).addClickCallback((new ActionCallback(toStore)));
    }
    
    private void showStoreButton() {
        UILabel emptyText = ((((UIContainer)this).getView ("emptyText") as UILabel));
        ((UIContainer)emptyText).visible = ((m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList).data.length == 0) ? true : false;
    }
    
    /// <summary>
    /// Assigning one image to all three states keeps the button looking the same on hover and
    /// press; this is used to highlight the active type tab.
    /// </summary>
    private void setButtonImage(string p_buttonName, string p_image) {
        UIButton button = ((((UIContainer)this).getView (p_buttonName)) as UIButton);
        button.normalState = p_image;
        button.overState = p_image;
        button.downState = p_image;
    }
    /// <summary>
    /// Bubble sort in place, highest tier first. For example, tiers [1,3,2] become [3,1,2] and then
    /// [3,2,1] in the first pass. The flag is not reset between passes, so the early exit fires
    /// only when the first pass makes no swap.
    /// </summary>
    private Array sortEquipmetnsByTier(Array p_equipments) {
        GearCard cardTmp = null;
        bool flag = false;
        for (int i = 0; i < p_equipments.length; i++) {
            for (int j = 0; j < p_equipments.length - i - 1; j++) {
                if ((p_equipments[j] as GearCard).tier < (p_equipments[j+1] as GearCard).tier) {
                    cardTmp = p_equipments[j] as GearCard;
                    p_equipments[j] = p_equipments[j + 1];
                    p_equipments[j + 1] = cardTmp;
                    flag = true;
                }
            }
            if (!flag) {
                break;
            }
        }
        return p_equipments;
    }

    /// <summary>
    /// Clears all three name labels first, so a slot whose equipment is null ends up with an empty
    /// name. Each non-null card at index i fills icon "equipment(i+1)" and gets its name text and
    /// colour from the card's tier.
    /// </summary>
    private void initEquipementTypeIcons() {
        
        CardConstants cardConstance = CardConstants.instance();
        UILabel equipNameLabel = null;
        GearCard cardTmp = null;
        Array colors = null;
        for (int i = 1; i <= EQUIP_TYPE_COUNT; i++) {
            (((UIContainer)this).getView ("equipmentName" + i) as UILabel).text = string.Empty;
        }

        for (int i = 0; i < s_selectedEquipments.length; i++) {
            cardTmp = s_selectedEquipments[i] as GearCard;
            if (cardTmp != null) {
                ((((UIContainer)this).getView ("equipment" + (i + 1))) as UIImage).image = cardConstance.getCardIcon(cardTmp);
                equipNameLabel = ((((UIContainer)this).getView ("equipmentName" + (i + 1))) as UILabel);
                colors = EquipmentScreenV2.getEquipColorByTier(cardTmp.tier);
                equipNameLabel.text = (string) colors[0];
                equipNameLabel.textColor = colors[1];
            }
        }
    }
    
    /// <summary>
    /// Records the origin before switching, so that the store knows which screen it was opened
    /// from.
    /// </summary>
    private void toStore () {
        StoreScreen.s_fromScreen = FromScreen.EnhancePlayerScreenV2;
        m_game.handleMessage (0, GameState.GOTO_STORE);
    }

    /// <summary>
    /// Filters l_allEquipments by subtype, keeping their order. When p_addToSelected is true, it
    /// also adds every non-null equipped card, of any type, to m_selected. It shows emptyText
    /// whenever the filtered result is empty.
    /// </summary>
    public virtual Array getEquipmentsByType (int p_equipType, Array l_allEquipments, bool p_addToSelected) {
        Array equipments = new Array();
        Card equipmentTmp = null;
        Array selectedEquipments = s_selectedEquipments;                        // the last equipments.
        object tmp = null;                                                      // temp varible for convert.

        for (int i = 0; i < l_allEquipments.length; i++) {
            equipmentTmp = l_allEquipments[i] as Card;
            if (equipmentTmp.subtype == p_equipType) {
                equipments.push(equipmentTmp);
            }
        }

        if (p_addToSelected) {
            for (int i = 0; i < selectedEquipments.length; i++) {
                tmp = selectedEquipments[i];
                if (tmp != null) {
                    m_selected[tmp] = true;
                }
            }
        }

        UILabel emptyText = (((UIContainer)this).getView("emptyText") as UILabel);
        ((UIContainer)emptyText).visible = equipments.length == 0 ? true : false;
        return equipments;
    }
    
    private void toEquipmentScreen() {
        EnhancePlayerScreenV2 t = this;
        t.m_isBack = true;
        t.enhancePlayer();
    }
    
    /// <summary>
    /// The player card data in EquipmentScreenV2 is cleared right after enhancePlayer returns.
    /// </summary>
    private void toHome() {
        EnhancePlayerScreenV2 t = this;
        t.m_isBack = false;
        t.enhancePlayer();
        EquipmentScreenV2.setPlayerCardData(null, null);
    }
    
    /// <summary>
    /// Row callback for the visible swipe list. The view suffix is "p_index,p_draw", for example
    /// "2,0". A null p_data draws nothing.
    /// </summary>
    private void drawEquipment(object p_data, int p_index, int p_draw) {
        UISwipeList swipeList = (m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList);
        
        Card cardData = p_data as Card;
        string suffix = string.Empty + p_index + "," + p_draw;
        
        if (null == cardData) {
            return;
        }

        UICardV2 card = (((UIContainer)swipeList).getView ("cardBackground." + suffix) as UICardV2);
        UIImage chose = (((UIContainer)swipeList).getView ("chose." + suffix) as UIImage);
        ((UIContainer)chose).visible = (m_selected[cardData] != null);

        // Remembers the cell of a selected card, so that setVisibleByData can fall back to it when
        // it cannot find the checkmark by position.
        if (m_selected[cardData] != null) {
            m_preSeletedBtn = card;
        }

        // hasPowerup is 2 → assignCard(card, false, true), 1 → (true, false), any other value →
        // the plain overload.
        int hasPowerUp = ((User)m_game.user).deck.hasPowerup (cardData);
        if (hasPowerUp == 2) {
            card.assignCard (cardData, false, true);
        } else if (hasPowerUp == 1) {
            card.assignCard (cardData, true, false);
        } else {
            card.assignCard (cardData);
        }

        UIImage locked = (((UIContainer)swipeList).getView ("locklBG." + suffix) as UIImage);

        // A card with a higher tier than the player card gets the lock overlay; selectCard ignores
        // clicks on such cards by the same rule.
        if (s_selectedPlayerCard.tier < cardData.tier) {
            ((UIContainer)locked).visible = true;
        } else {
            ((UIContainer)locked).visible = false;
        }
    }
    
    virtual protected void _addListener() {
        EnhancePlayerScreenV2 t = this;

        int i = 0;

        t._addListenerToSwipeList(m_equipmentsTables[0] as UISwipeList);
        t._addListenerToSwipeList(m_equipmentsTables[1] as UISwipeList);
        t._addListenerToSwipeList(m_equipmentsTables[2] as UISwipeList);
        
        for (i = 1; i <= EQUIP_TYPE_COUNT; i++) {
            UIButton equipment = (((UIContainer)this).getView ("equipmentBackground" + i) as UIButton);
            equipment.addClickCallback ( new ButtonCallable(onEquipmentTypeItemClicked));
        }
        
        ((UIWindowWithBar)this).addReturnCallback (new ActionCallback(toEquipmentScreen));
        ((UIWindowWithBar)this).addCloseCallback (new ActionCallback(toHome));
    }

    private void _addListenerToSwipeList(UISwipeList p_swipeList) {

        int i = 0;
        int j = 0;

        // Attaches selectCard to every reusable cell, named "cardBackground.i,j" for each hit
        // target i and item j.
        for ( i = 0; i < p_swipeList.numHitTargets; i++) {
            for ( j = 0; j < p_swipeList.numItems; j++) {
                CardFlip color = (((UIContainer)p_swipeList).getView ("cardBackground." + i + "," + j) as CardFlip);
                color.addClickCallback (new ButtonCallable(selectCard));
            }
        }
    }

    private void onEquipmentTypeItemClicked(UIButton p_button) {
        EnhancePlayerScreenV2 t = this;

        // The type is the last character of the button name, for example "equipmentBackground2"
        // gives 2, so this works only for single-digit types.
        int type = UnityBuiltins.parseInt(p_button.name.Substring(p_button.name.Length - 1));
        UISwipeList preList = m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList;
        t.setButtonImage("equipmentBackground"  + m_selectedEquipType, "Card/Equipment/Equipment");
        ((UIContainer)preList).visible = false;

        m_selectedEquipType = type;

        t.setButtonImage("equipmentBackground"  + m_selectedEquipType, "Card/Equipment/SelectLight");
        UISwipeList nextList = m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList;
        ((UIContainer)nextList).visible = true;
        // The new list is reset and redrawn before getPreSelectedCard reads its data and before
        // showStoreButton checks whether it is empty.
        nextList.reset();
        nextList.draw();
        m_preSelectedCard = t.getPreSelectedCard(nextList);
        t.showStoreButton();
    }

    /// <summary>
    /// Toggles the clicked card. If it was selected, it is removed and the slot shows the default
    /// icon for its type. Otherwise the previous selection of this type is unselected and replaced,
    /// so a slot holds one pick at a time.
    /// </summary>
    virtual protected void selectCard(UIButton p_button) {
        UISwipeList itemsList = m_equipmentsTables[m_selectedEquipType - 1] as UISwipeList;

        int index = itemsList.getIndex (p_button);
        GearCard cardData = itemsList.getDataByIndex(index) as GearCard;
        // Blocks cards above the player's tier, matching the lock overlay drawn in drawEquipment.
        if (s_selectedPlayerCard.tier < cardData.tier) {
            return;
        }
        // The last three characters of a cell name such as "cardBackground.0,1" give "0,1", which
        // assumes single-digit cell indices.
        string suffix = p_button.name.Substring(p_button.name.Length - 3);
        UIImage chose = ((((UIContainer)itemsList).getView ("chose." + suffix) as UIImage));
        var flag = m_selected[cardData] != null;
        // Default slot icons, indexed by m_selectedEquipType - 1.
        Array defaultItems = new Array("Card/Equipment/Head", "Card/Equipment/Wrist", "Card/Equipment/Shose");
        UIImage equipmentImage = ((((UIContainer)this).getView ("equipment" + m_selectedEquipType)) as UIImage);
        UILabel equipNameLabel = ((((UIContainer)this).getView("equipmentName" + m_selectedEquipType)) as UILabel);
        
        if (flag) {
            m_selected.Remove(cardData);
            ((UIContainer)chose).visible = false;
            m_preSelectedCard = null;
            m_preSeletedBtn = null;
            equipmentImage.image = defaultItems[m_selectedEquipType - 1];
            equipNameLabel.text = string.Empty;
        } else {
            if (m_preSelectedCard != null) {
                m_selected.Remove(m_preSelectedCard);
                setVisibleByData(itemsList, m_preSelectedCard, false);
            }
            m_selected[cardData] = true;
            ((UIContainer)chose).visible = true;
            m_preSelectedCard = cardData;
            m_preSeletedBtn = p_button;
            equipmentImage.image = CardConstants.instance().getCardIcon(cardData);
            Array colors = EquipmentScreenV2.getEquipColorByTier(cardData.tier);
            equipNameLabel.text = (string) colors[0];
            equipNameLabel.textColor = colors[1];
        }
    }

    /// <summary>
    /// Matches by card id rather than by object. For the row i of a match it looks up view
    /// "chose.i,0", and if that view is missing it uses the cell stored in m_preSeletedBtn.
    /// </summary>
    virtual public void setVisibleByData(UISwipeList p_swipeList, Card p_itemData, bool p_visible) {
        Array items = p_swipeList.data;
        string suffix = ".";
        
        for (int i = 0; i < items.length; i++) {
            if (p_itemData.id == (items[i] as Card).id) {
                suffix += i + "," + "0";
                UIImage chosenImge = (((UIContainer)p_swipeList).getView ("chose" + suffix)) as UIImage;
                
                if (chosenImge != null) {
                    ((UIContainer)chosenImge).visible = p_visible;
                } else if (m_preSeletedBtn != null) {
                    ((UIContainer)((((UIContainer)p_swipeList).getView("chose." + m_preSeletedBtn.name.Substring(m_preSeletedBtn.name.Length - 3))) as UIImage)).visible = p_visible;
                }
            }
        }
    }
    
    /// <summary>
    /// Unshift prepends each non-null card in turn, so equipped [head, wrist, shoes] end up at the
    /// front as [shoes, wrist, head]. p_equipments itself is modified and returned.
    /// </summary>
    private Array concatEquippedEquipments (Array p_selectedEquipments, Array p_equipments) {
        Array allEquipments = p_equipments;
        for (int i = 0; i < p_selectedEquipments.length; i++) {
            if (p_selectedEquipments[i] != null) {
                allEquipments.Unshift (p_selectedEquipments [i]);
            }
        }        
        return allEquipments;
    }

    /// <summary>
    /// Returns the first list item whose id matches any selected card, or null when none matches;
    /// the list holds a single type, so this is the current pick for that slot.
    /// </summary>
    private GearCard getPreSelectedCard(UISwipeList p_swipeList) {
        Array items = p_swipeList.data;
        Card itemTmp = null;
        for (int i = 0; i < items.length; i++) {
            foreach (Card card in m_selected.Keys) {
                itemTmp = card as Card;
                if (itemTmp.id == (items[i] as Card).id) {
                    return items[i] as GearCard;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds m_copySelectedEquipments as three null slots and fills each from the selected card
    /// of that subtype. It then stores the player card and the equip and unequip lists in the
    /// deck's apiData. Cards are taken off first; the equip request follows from onTakeoffFinished.
    /// </summary>
    private void enhancePlayer() {
        EnhancePlayerScreenV2 t = this;

        GearCard cardTmp = null;
        Array currentSelectedEquipments = new Array();
        Array changeEquipments = new Array();
        
        m_copySelectedEquipments.Clear();
        m_copySelectedEquipments.push (null);
        m_copySelectedEquipments.push (null);
        m_copySelectedEquipments.push (null);
        
        foreach (Card card in m_selected.Keys) {
            cardTmp = card as GearCard;
            if (cardTmp != null) {
                currentSelectedEquipments.push (cardTmp);
                if (s_selectedEquipments[UnityBuiltins.parseInt(cardTmp.subtype) - 1] != null) {
                    changeEquipments.push(s_selectedEquipments[UnityBuiltins.parseInt(cardTmp.subtype) - 1]);
                }
                m_copySelectedEquipments[UnityBuiltins.parseInt(cardTmp.subtype) - 1] = cardTmp;
            }
        }
        
        Hashtable changedEquipments = t.getEquipAndTakeoffEquipments (currentSelectedEquipments, s_selectedEquipments) as System.Collections.Hashtable;
        Hashtable apiData = ((User)m_game.user).deck.apiData as System.Collections.Hashtable;
        apiData.Clear();
        apiData["playerCard"] = s_selectedPlayerCard;
        apiData["equipCards"] = (changedEquipments["equipEquipments"] as Array);
        apiData["unequipCards"] = (changedEquipments["takeoffEquipments"] as Array);

        if ((apiData["unequipCards"] as Array).length > 0) {
            m_game.handleMessage(0, GameState.TAKEOFF_GEAR_CARD_V2);
        } else if ((apiData["equipCards"] as Array).length > 0) {
            m_game.handleMessage(0, GameState.ENHANCE_CARD_V2);
        } else {
            // Nothing changed, so it finishes immediately with status 0.
            onFinishEnhancePlayer(0);
        }
    }
    
    /// <summary>
    /// Slot k of p_preSelectedEquips is compared with the current card of subtype k + 1. An empty
    /// slot equips the new card, a different id swaps the two, and a slot with no current card
    /// takes the old one off. For example, previous [A, null, C] and current [B(head), D(wrist)]
    /// give takeoff [A, C] and equip [B, D]. Only the slots present in p_preSelectedEquips are
    /// examined.
    /// </summary>
    private Hashtable getEquipAndTakeoffEquipments(Array p_currentSelectedEquips, Array p_preSelectedEquips) {
        Array takeoffItems = new Array();
        Array equipItems = new Array();
        Hashtable result = new Hashtable();
        
        Card curCard = null;
        Card preCard = null;

        bool flag = false;
        for (int k = 0; k < p_preSelectedEquips.length; k++) {
            preCard = p_preSelectedEquips[k] as GearCard;
            flag = false;
            for (int i = 0; i < p_currentSelectedEquips.length; i++) {
                curCard = p_currentSelectedEquips[i] as GearCard;
                if (curCard.subtype == k + 1) {        // equal subtype.
                    if (preCard == null) {
                        equipItems.push(curCard);
                    } else {
                        if (preCard.id != curCard.id) {
                            takeoffItems.push(preCard);
                            equipItems.push(curCard);
                        }
                    }
                    flag = true;
                    break;
                }
            }
            
            if (!flag && preCard != null) {
                takeoffItems.push(preCard);
            }
        }
        
        result["takeoffEquipments"] = takeoffItems;
        result["equipEquipments"] = equipItems;
        
        return result;
    }

    /// <summary>
    /// A successful takeoff continues with the equip request when cards are waiting; otherwise the
    /// takeoff status is passed on directly.
    /// </summary>
    public virtual void onTakeoffFinished(int p_status) {
        Hashtable apiData   = ((User)m_game.user).deck.apiData as Hashtable;
        if (p_status == ServiceLayer.SERVER_SUCCESS && (apiData["equipCards"] as Array).length > 0) {
            m_game.handleMessage (0, GameState.ENHANCE_CARD_V2);
        }else {
            onFinishEnhancePlayer (p_status);
        }
    }
    
    public virtual void onFinishEnhancePlayer (int l_status) {
        // Any status other than SERVER_SUCCESS keeps the old equipment, so the player card is
        // written back to its earlier state.
        Array equipments = (l_status != ServiceLayer.SERVER_SUCCESS) ? s_selectedEquipments : m_copySelectedEquipments;
        s_selectedPlayerCard.headCard = equipments[0] as GearCard;
        s_selectedPlayerCard.armsCard = equipments[1] as GearCard;
        s_selectedPlayerCard.shoesCard = equipments[2] as GearCard;
        s_selectedEquipments = equipments;
        
        EquipmentScreenV2.setPlayerCardData(s_selectedPlayerCard, equipments);
        
        if (l_status == ServiceLayer.SERVER_SUCCESS) {
            EquipmentScreenV2.updateAttributes(s_selectedPlayerCard);        
            ((User)m_game.user).deck.upateCard(s_selectedPlayerCard);
        }

        // Only the return button navigates onward; the close path does not send a navigation
        // message here.
        if (m_isBack) {
            EquipmentScreenV2.prevScreen = prevEquipScreen;
            m_game.handleMessage (0, GameState.GOTO_EQUIPMENT);
        }
    }
    
    /// <summary>
    /// Builds a one-button error popup with localized confirm text and adds it to the UI's error
    /// layer.
    /// </summary>
    private void showPopup(string p_promptInfo) {
        ErrorPopup popup = new ErrorPopup(m_game, "Error", p_promptInfo, true, "CX");
        popup.setButtonText (Localization.getString ("TXT_BUTTON_CONFIRM"));
        m_game.getUI().errorLayer.addElement (popup);
    }

    /// <summary>
    /// prevEquipScreen is reset, but the other statics such as s_selectedEquipments and
    /// m_selectedEquipType keep their values.
    /// </summary>
    override public void dispose() {
        base.dispose();
        m_game = null;
        prevEquipScreen = string.Empty;
    }
}
