/*
 * Runs the player-training screen, where the user picks one player card below its max level as the
 * target and up to six player cards as feed. The screen previews the experience, coin cost, level
 * gain and stat gains before training. Choices come back through popup close callbacks or the
 * one-key picker, and chooseCardFinished and chooseFeedCardFinished each store the choice and then
 * call refreshResult followed by refreshFeedCards. Submitting writes the request into the shared
 * BaseService.apiData table and changes game state, and update polls that table for a trainedCard
 * entry. When the result arrives, the feed cards fly into the target, after which finishFlyAnimate
 * shows the real gains and rolls the level number. m_clickable and m_flyFinish block input while a
 * request or animation is in progress.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;
using MiniJSON;
using UnityEngine;

[System.Serializable]
public class TrainPlayerScreenV2 : UIEADBarWindow
{
    /// <summary>
    /// Value of Card.type that marks a player card, used by every candidate filter on this screen.
    /// </summary>
    private const int TYPE_PLAYER = 4;
    /// <summary>
    /// The tiers in this constant and the next are left out only by the one-key picker; manual feed
    /// selection still offers them.
    /// </summary>
    private const int TIER_BROWN = 4;
    private const int TIER_DOUBLE_DIAMOND = 5;

    /// <summary>
    /// Level currently shown by the rolling level animation; startLevelUpAnimate steps it up by one
    /// per swipe until it reaches m_endLevel.
    /// </summary>
    private int m_currentLevel;
    private int m_endLevel;
    /// <summary>
    /// Chooses which of the three level labels slides out next (0, 1, 2, then back to 0); it is
    /// never reset between trainings.
    /// </summary>
    private int m_iteration = 0;
    /// <summary>
    /// False while feed cards are flying into the target; click handlers ignore input until
    /// finishFlyAnimate sets it back.
    /// </summary>
    private bool m_flyFinish = true;
    private Hashtable m_flyPositionMap = new Hashtable();
    /// <summary>
    /// Levels gained by the last real training, set in refreshResult and read and then zeroed by
    /// refreshFeedCards, so the real gain labels are not blanked by the empty-feed refresh that
    /// follows.
    /// </summary>
    private int m_levelUp = 0;
    [NonSerialized]
    public static UserPlayerCard curPlayerCard = null;
    /// <summary>
    /// Labels currently blinking; refilled by refreshFeedCards and emptied by
    /// wipeAnimationCallBack.
    /// </summary>
    private UnityScript.Lang.Array m_blinkComponent = new UnityScript.Lang.Array();
    private bool m_showLevelUp = false;
    /// <summary>
    /// Levels the current feed selection is predicted to add; 0 when no level is gained.
    /// </summary>
    private int m_canLevelUp = 0;
    /// <summary>
    /// Per-archetype stat growth rows loaded by _load, indexed by PlayerCard.archetype.
    /// </summary>
    private System.Collections.ArrayList m_archetypeData;
    private string m_previewDataPath = "MockData/previewTrainCard";
    /// <summary>
    /// False from submitting a training request until update sees its result, so a second request
    /// cannot be sent meanwhile.
    /// </summary>
    private bool m_clickable = true;
    /// <summary>
    /// Coin cost of the current feed selection, computed in refreshFeedCards and checked against
    /// the wallet in onClickTrian.
    /// </summary>
    private int m_moneyCost = 0;
    /// <summary>
    /// Card returned by the training request; it becomes the new target when the fly animation
    /// ends.
    /// </summary>
    private Card m_trainedCard = null;
    /// <summary>
    /// Feed cards chosen for training, stored as keys with the value true; the map itself is sent
    /// with the request.
    /// </summary>
    private Hashtable m_selectFeedCardMap = new Hashtable();
    /// <summary>
    /// Feed slot number parsed from the clicked button; popupChooseFeedCard zeroes it again.
    /// </summary>
    private int m_clickFeedCardNum = 0;
    private Card m_selectCard = null;
    [NonSerialized]
    public static string prevScreen = string.Empty;
    /// <summary>
    /// When true, every feed card's training experience counts double in both the preview and the
    /// one-key picker.
    /// </summary>
    private bool m_withWish;
    private bool m_canClickFirst = true;
    private UnityScript.Lang.Array m_cards = new UnityScript.Lang.Array();
    private UILabel m_addLevelLabel;
    private UILabel m_preLevelLabel;
    private UILabel m_levelLabel;
    private UILabel m_maxLvLabel;
    private UILabel m_shootLabel;
    private UILabel m_shootAddLabel;
    private UILabel m_defenseLabel;
    private UILabel m_defenseAddLabel;
    private UILabel m_dunkLabel;
    private UILabel m_dunkAddLabel;
    private UILabel m_reboundLabel;
    private UILabel m_reboundAddLabel;
    private UILabel m_passLabel;
    private UILabel m_passAddLabel;
    private UILabel m_awarenessLabel;
    private UILabel m_awarenessAddLabel;
    private UILabel m_speedLabel;
    private UILabel m_speedAddLabel;
    private UILabel m_addExpLabel;
    private UILabel m_needExpLabel;
    private UICardV2 m_firstCard;
    private UIButton m_firstCardBtn;
    private UIButton m_trainBtn;
    private UIButton m_wishBtn;
    private UIButton m_oneKeyBtn;
    private UIImage m_checkBoxYes;
    private UILabel m_moneyLabel;
    private UserExperienceBar m_levelBar;
    private bool m_fte;
    private bool m_fteTrain;
    
    /// <summary>
    /// parseFile must run first because _setupLocal looks up every view by name in the parsed
    /// layout; _load runs last, so the archetype table is filled only after setup.
    /// </summary>
    public TrainPlayerScreenV2(GameMain p_game) : base(p_game)
    {
        showPolish = false;
        parseFile("UIData/TrainPlayerScreenV2");
        name = "TrainPlayerScreenV2";
        _setupLocal();
        _load();
    }

    private void _setupLocal()
    {
        addCoinsAndDiamonds();
        m_moneyLabel = getView("moneyLabel") as UILabel;
        m_firstCardBtn = getView("firstCardBtn") as UIButton;
        m_firstCard = getView("firstCard") as UICardV2;
        m_trainBtn = getView("trainBtn") as UIButton;
        m_wishBtn = getView("wishBtn") as UIButton;
        m_oneKeyBtn = getView("oneKeyBtn") as UIButton;
        m_checkBoxYes = getView("checkBoxYes") as UIImage;
        m_addExpLabel = getView("addExpLabel") as UILabel;
        m_needExpLabel = getView("needExpLabel") as UILabel;
        m_addLevelLabel = getView("addLevelLabel") as UILabel;
        m_levelLabel = getView("levelLabel") as UILabel;
        m_maxLvLabel = getView("maxLvLabel") as UILabel;
        m_shootLabel = getView("shootLabel") as UILabel;
        m_shootAddLabel = getView("shootAddLabel") as UILabel;
        m_defenseLabel = getView("defenseLabel") as UILabel;
        m_defenseAddLabel = getView("defenseAddLabel") as UILabel;
        m_dunkLabel = getView("dunkLabel") as UILabel;
        m_dunkAddLabel = getView("dunkAddLabel") as UILabel;
        m_reboundLabel = getView("reboundLabel") as UILabel;
        m_reboundAddLabel = getView("reboundAddLabel") as UILabel;
        m_passLabel = getView("passLabel") as UILabel;
        m_passAddLabel = getView("passAddLabel") as UILabel;
        m_awarenessLabel = getView("awarenessLabel") as UILabel;
        m_awarenessAddLabel = getView("awarenessAddLabel") as UILabel;
        m_speedLabel = getView("speedLabel") as UILabel;
        m_speedAddLabel = getView("speedAddLabel") as UILabel;
        m_preLevelLabel = getView("preLevelLabel") as UILabel;
        
        // The bar's diamond slot is reused to show the wish count: the icon is swapped and nudged
        // down 6 pixels, and m_diamonds is later given user.wish instead of diamonds.
        UIImage diamondIcon = m_barWrap.findChildBy("diamondIcon") as UIImage;
        diamondIcon.image = "Fans/blessIcon";
        diamondIcon.y += 6;
        
        UIImage levelBar;
        UIMeterFill levelFill, expectLevelFill;
        UILabel levelMax;
        
        levelBar = getView("levelBar") as UIImage;
        levelFill = getView("levelFill") as UIMeterFill;
        expectLevelFill = getView("expectLevelFill") as UIMeterFill;
        levelMax = getView("levelMax") as UILabel;
        
        // The level bar draws current experience in levelFill and the predicted experience in
        // expectLevelFill.
        m_levelBar = new UserExperienceBar(expectLevelFill, levelBar, levelFill, m_game, levelMax);
        
        m_checkBoxYes.visible = m_withWish;
        m_wishBtn.addClickCallback(toCallable<UIButton>(clickWish));
        m_oneKeyBtn.addClickCallback(toCallable<UIButton>(clickOnekey));
        m_trainBtn.addClickCallback(toCallable<UIButton>(onClickTrian));
        m_firstCardBtn.addClickCallback(toCallable<UIButton>(chooseFirstCard));
        m_firstCard.addClickCallback(toCallable<UIButton>(chooseFirstCard));
        m_canClickFirst = true;
        m_clickFeedCardNum = 0;
        
        // Feed slots are numbered 1 to 6 and found by name, for example "feedCard3Btn",
        // "feedCard3" and "addImage3"; the add images stay hidden until refreshFeedCards finds a
        // target selected.
        for(int i = 1; i <= 6; i++)
        {
            string name_prefix = "feedCard";
            string img_suffix = "Btn";
            string addImage = "addImage";
            UIButton btn = getView(name_prefix + i + img_suffix) as UIButton;
            UICardV2 card = getView(name_prefix + i) as UICardV2;
            UIImage addImg = getView(addImage + i) as UIImage;
            addImg.visible = false;
            btn.addClickCallback(toCallable<UIButton>(chooseFeedCard));
            card.addClickCallback(toCallable<UIButton>(chooseFeedCard));
        }
        
        Wallet wallet = m_game.user.wallet;
        if(null != m_diamonds)
        {
            m_diamonds.value = m_game.user.wish;
            m_diamonds.tickToValue(m_game.user.wish);
        }
        if(null != m_coins)
            m_coins.value = wallet.igc;
        
        m_clickable = true;
        m_flyFinish = true;
        
        addReturnCallback(toCallable(toCardContorl));
        
        refreshCards();
        // With a preselected card the screen opens straight into the target-chosen state, the same
        // steps chooseCardFinished performs.
        if(null != curPlayerCard)
        {
            m_selectCard = curPlayerCard as PlayerCard;
            m_firstCard.assignCard(m_selectCard);
            refreshResult(m_selectCard as PlayerCard, null);
            m_firstCardBtn.visible = false;
            m_preLevelLabel.visible = true;
            m_selectFeedCardMap = new Hashtable();
            refreshFeedCards();
            m_preLevelLabel.visible = true;
        }
        
        m_addLevelLabel.text = string.Empty;
    }

    private void _load()
    {
        // Reads the bundled JSON text asset; when the asset or its "Archetype" list is missing,
        // m_archetypeData stays null.
        TextAsset TextFile = Resources.Load(m_previewDataPath) as TextAsset;
        if(null != TextFile && null != TextFile.text)
        {
            Hashtable data = MiniJSON.MiniJSON.jsonDecode(TextFile.text) as Hashtable;
            if(null != data)
                m_archetypeData = data["Archetype"] as System.Collections.ArrayList;
        }
    }
    
    private void toCardContorl()
    {
        // Changes state first and then disposes, and dispose clears prevScreen and curPlayerCard
        // for the next visit.
        if(prevScreen != string.Empty)
            m_game.handleMessage((int)GameMain.eInternalMessages.STATE, prevScreen);
        else
            m_game.handleMessage((int)GameMain.eInternalMessages.STATE, GameState.GOTO_CARDCONTROL);
        dispose();
    }

    private void chooseFirstCard(UIButton p_button)
    {
        if(m_canClickFirst && m_flyFinish)
        {
            // The flag is turned back on at the start of popupChooseFirstCard, so it guards only
            // the instant between click and popup.
            m_canClickFirst = false;
            popupChooseFirstCard();
        }
    }
    
    private void popupChooseFirstCard()
    {
        m_canClickFirst = true;
        // Offers m_cards, filled by refreshCards, with the current target preselected; the choice
        // comes back in chooseCardFinished.
        ChooseCardPopup popup = m_game.getUI().showScreenOver((int)UIScreen.ChooseCardPopup) as ChooseCardPopup;
        Hashtable selectCards = new Hashtable();
        if(null != m_selectCard)
            selectCards[m_selectCard] = true;
        UnityScript.Lang.Array cards = new UnityScript.Lang.Array();
        foreach(Card card in m_cards){
            cards.Add(card);
        }
        popup.addCloseCallback(toCallable<Hashtable>(chooseCardFinished));
        popup.populateData(cards, selectCards, 1);
    }
    
    private void popupChooseFeedCard()
    {
        m_clickFeedCardNum = 0;
        // The popup works on a clone, so the current selection changes only when
        // chooseFeedCardFinished receives the result.
        Hashtable tmpSelectCards = m_selectFeedCardMap.Clone() as Hashtable;
        
        UnityScript.Lang.Array cards = new UnityScript.Lang.Array();
        UnityScript.Lang.Array deckCards = m_game.user.deckCards;
        foreach(Card card in deckCards)
        {
            // Every player card except the target is offered here, including the tiers that the
            // one-key picker leaves out.
            if(card != m_selectCard && TYPE_PLAYER == card.type)
            {
                cards.Add(card);
            }
        }
        
        InfoPopup infoPopup = null;
        // With no candidates, the user is offered the training store through toStore instead of an
        // empty picker.
        if(cards.length <= 0)
        {
            ConfirmPopup popup = m_game.getUI().showScreenOver((int)UIScreen.ConfirmPopup) as ConfirmPopup;
            popup.setText(Localization.getString("TXT_CARD_NOTRAINCARD"));
            popup.setButtonText(Localization.getString("TXT_STORE_PURCHASE"), Localization.getString("TXT_BUTTON_CANCEL"));
            popup.addCallback(toCallable(toStore));
            
            return;
        }
        
        //满级的球员不能被训练
        PlayerCard selectPlayerCard = m_selectCard as PlayerCard;
        if(null != selectPlayerCard && selectPlayerCard.level >= selectPlayerCard.maxLevel)
        {
            infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("TXT_CARD_CANNOTTRAIN"));
            return;
        }
        
        cards = m_game.user.deck.sortDeck(cards, 1);
        
        ChooseMultipleCardPopup popup_ = m_game.getUI().showScreenOver((int)UIScreen.ChooseMultipleCardPopup) as ChooseMultipleCardPopup;
        popup_.addCloseCallback(toCallable<Hashtable>(chooseFeedCardFinished));
        // Up to 6 cards can be chosen, matching the six feed slots.
        popup_.populateData(cards, tmpSelectCards, 6, true);
    }
    
    void clickOnekey(UIButton p_button)
    {

        // Fills the feed slots automatically: it keeps only the cards whose experience is needed
        // to reach max level, takes larger gains first, and passes the result to
        // chooseFeedCardFinished.
        if(!m_clickable || !m_flyFinish)
            return;
        UnityScript.Lang.Array deckCards = m_game.user.deckCards;
        InfoPopup infoPopup = null;
        if(null == m_selectCard)
        {
            infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("TXT_CARD_CHOOSETRIANCARD"));
            return;
        }

        //step1:选出所有可作为材料的卡牌
        UnityScript.Lang.Array cards = new UnityScript.Lang.Array();
        foreach(Card card in deckCards)
        {
            if(card != m_selectCard && TYPE_PLAYER == card.type && TIER_BROWN != card.tier && TIER_DOUBLE_DIAMOND != card.tier)
            {
                cards.Add(card);
            }
        }

        if(cards.length <= 0)
        {
            ConfirmPopup popup = m_game.getUI().showScreenOver((int)UIScreen.ConfirmPopup) as ConfirmPopup;
            popup.setText(Localization.getString("TXT_CARD_NOTRAINCARD"));
            popup.setButtonText(Localization.getString("TXT_STORE_PURCHASE"), Localization.getString("TXT_BUTTON_CANCEL"));
            popup.addCallback(toCallable(toStore));
            
            return;
        }
        
        //满级的球员不能被训练
        PlayerCard selectPlayerCard = m_selectCard as PlayerCard;
        if(null != selectPlayerCard && selectPlayerCard.level >= selectPlayerCard.maxLevel)
        {
            infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("TXT_CARD_CANNOTTRAIN"));
            return;
        }

        //step2:使用现有可作为材料卡牌的经验值训练被训练球员，目标是最短时间内获得最大经验值
        cards = m_game.user.deck.sortDeck(cards, 1);
        //step2.1:如果当前被训练球员还有等级，找出需要满级所需的经验值
        int currExp = selectPlayerCard.exp;
        // Total experience the target needs to reach its max level; cards are picked only while
        // the running total is below it.
        int maxExp = CardConstants.instance().getPlayerTotalExpToReach(selectPlayerCard.maxLevel);
        System.Collections.Generic.List<PlayerCard> tmpList = new System.Collections.Generic.List<PlayerCard>();
        //step2.2:依次相加，直至达到训练限制或满级为止
        for(int i = 0; i < 6 && i < cards.length; i++)
        {
            PlayerCard card = cards[i] as PlayerCard;
            //生成经验值排序后的待训练列表
            if(maxExp > currExp)
            {
                int j = 0;
                for(; j < tmpList.Count; j++)
                {
                    PlayerCard playerCard = tmpList[j] as PlayerCard;
                    if(card.trainingExp >= playerCard.trainingExp)
                    {
                        tmpList.Insert(j, card);
                        break;
                    }
                }
                
                if(j == tmpList.Count)
                    tmpList.Add(card);
            }
            
            // Experience is added for every card looked at, even one left out, so once the total
            // reaches maxExp the later cards are skipped. Example: maxExp 1000, exp 700, cards A
            // 200, B 150, C 300 give totals 900, 1050 and 1350, so C is dropped.
            currExp += !m_withWish ? card.trainingExp : card.trainingExp * 2;//是否开启能量
        }
        
        Hashtable onekeyCard = new Hashtable();
        // The second pass walks the sorted list from the real experience again; in the example, A
        // brings 700 to 900, B is still taken because 900 is below 1000, and the result is {A, B}.
        currExp = selectPlayerCard.exp;
        for(int i = 0; i < 6 && i < tmpList.Count; i++)
        {
            PlayerCard card = tmpList[i] as PlayerCard;
            if(maxExp > currExp)
                onekeyCard[card] = true;
            currExp += !m_withWish ? card.trainingExp : card.trainingExp * 2;//是否开启能量
        }
        
        chooseFeedCardFinished(onekeyCard);
    }
    
    void clickWish(UIButton p_button)
    {
        if(!m_clickable || !m_flyFinish)
            return;
        // Turning wish on needs at least one wish; turning it off always works. Either way the
        // preview is recomputed.
        if(m_withWish)
        {
            m_withWish = false;
            m_checkBoxYes.visible = m_withWish;
        }else if(m_game.user.wish > 0){
            m_withWish = true;
            m_checkBoxYes.visible = m_withWish;
            
        }else{
            InfoPopup _popup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            _popup.showIcon(false);
            _popup.setContent(Localization.getString("TXT_CARD_NOWISH"));
        }
        refreshFeedCards();
    }

    private void onClickTrian(UIButton p_button)
    {
        if(!m_clickable || !m_flyFinish)
            return;
        
        InfoPopup infoPopup = null;
        // Checks run in order: a target must be chosen, then at least one feed card, then enough
        // coins for m_moneyCost.
        if(null == m_selectCard)
        {
            infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("TXT_CARD_CHOOSETRIANCARD"));
        }
        else if(null == m_selectFeedCardMap || m_selectFeedCardMap.Count <= 0)
        {
            infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("TXT_CARD_CHOOSEFEEDCARD"));
        }
        else if(m_game.user.wallet.igc < m_moneyCost)
        {
            infoPopup = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
            infoPopup.showIcon(false);
            infoPopup.setContent(Localization.getString("TXT_ERROR_NOCOINS"));
        }
        else
        {
            // apiData is a shared static table, so it is cleared before this request's keys are
            // written; update later reads "trainedCard" from the same table.
            Hashtable apiData = BaseService.apiData;
            apiData.Clear();
            apiData["cardOne"] = m_selectCard;
            apiData["feedCardMap"] = m_selectFeedCardMap;
            apiData["withWish"] = m_withWish;
            m_game.handleMessage((int)GameMain.eInternalMessages.STATE, GameState.TRAIN_CARD);
            // Input stays blocked until trainFinished runs on the result.
            m_clickable = false;
        }
    }
    
    private void chooseFeedCard(UIButton p_button)
    {
        if(null == m_selectCard)
            return;
        if(m_clickFeedCardNum == 0 && m_flyFinish)
        {
            string str = "feedCard";
            string name = p_button.name;
            // Reads the single digit after "feedCard" in the button or card name, so
            // "feedCard4Btn" gives 4; this works only for slot numbers 1 to 9.
            int num = int.Parse(name.Substring(name.IndexOf(str) + str.Length, 1));
            m_clickFeedCardNum = num;
            popupChooseFeedCard();
        }
    }
    
    //训练对象选择完成后回调，刷新选中的训练对象面板展示和训练所需材料数量
    private void chooseCardFinished(Hashtable p_selectCard)
    {
        // The popup returns a map of selected cards; the loop keeps the last key, which is the
        // only one when one card can be chosen.
        if(p_selectCard.Count > 0)
        {
            foreach(Card card in p_selectCard.Keys)
                m_selectCard = card;
            m_preLevelLabel.visible = true;
            m_firstCard.assignCard(m_selectCard);
            refreshResult(m_selectCard as PlayerCard, null);
            m_firstCardBtn.visible = false;
            // A new target discards any earlier feed selection.
            m_selectFeedCardMap = new Hashtable();
            refreshFeedCards();
        }
    }
    
    //训练材料选择完成后回调，刷新选中的训练材料面板展示和训练后预测面板展示
    private void chooseFeedCardFinished(Hashtable p_selectCard)
    {
        // The map comes from the popup or, for one-key, from clickOnekey, and it replaces the
        // whole previous selection.
        m_selectFeedCardMap = p_selectCard;
        refreshResult(m_selectCard as PlayerCard, null);
        refreshFeedCards();
    }
    
    //刷新训练材料面板展示和训练cost计算
    private void refreshFeedCards()
    {
        int totalExp = 0, totalCost = 0;
        if(null != m_selectFeedCardMap)
        {
            int i = 1;
            
            string name_prefix = "feedCard";
            string img_suffix = "Btn";
            string addImage = "addImage";
            UIButton btn = null;
            UICardV2 card = null;
            UIImage addImg = null;
            
            //更新已选材料卡片的内容及经验
            foreach(Card selectCard in m_selectFeedCardMap.Keys)
            {
                // Only six slots exist, so any extra keys are not shown and not counted in the
                // preview.
                if(i > 6)
                    break;
                btn = getView(name_prefix + i + img_suffix) as UIButton;
                card = getView(name_prefix + i) as UIButton as UICardV2; 
                btn.visible = false;
                //超能+无敌
                int powerup = m_game.user.deck.hasPowerup(selectCard);
                if(powerup == 2)
                    card.assignCard(selectCard, false, true);
                else if(powerup == 1)
                    card.assignCard(selectCard, true, false);
                else
                    card.assignCard(selectCard);
                card.visible = true;
                // Puts the card back on its slot button and undoes the movement, fade and rotation
                // left by the fly animation.
                card.realX = btn.realX;
                card.realY = btn.realY;
                card.alpha = 1f;
                card.scale = 1f;
                card.rotation = 0f;
                card.refreshPosition();
                
                totalExp += selectCard.trainingExp;
                // Each feed card adds the target's trainingCost, so three feed cards at a
                // trainingCost of 200 cost 600.
                totalCost += m_selectCard.trainingCost;
                i++;
            }
            
            //更新空余的材料卡片位置
            for(; i <= 6; i++)
            {
                btn = getView(name_prefix + i + img_suffix) as UIButton;
                card = getView(name_prefix + i) as UIButton as UICardV2; 
                addImg = getView(addImage + i) as UIImage;
                btn.visible = true;
                card.visible = false;
                if(null != m_selectCard)
                    addImg.visible = true;
            }
        }
        
        PlayerCard selectPlayerCard = m_selectCard as PlayerCard;
        if(null == selectPlayerCard)
            return;
        if(m_withWish)
            totalExp = totalExp * 2;//是否开启能量
        int currLevel = selectPlayerCard.level;
        int currExp = selectPlayerCard.exp + totalExp;
        int nextLevelTotalExp = CardConstants.instance().getPlayerTotalExpToReach(currLevel + 1);
        
        m_moneyLabel.text = totalCost + string.Empty;
        m_moneyCost = totalCost;
        m_addExpLabel.text = totalExp + string.Empty;
        // Experience still missing for the next level, shown as 0 once the preview passes that
        // level, and also at max level.
        m_needExpLabel.text = (nextLevelTotalExp - currExp) + string.Empty;
        
        if(currExp > nextLevelTotalExp)
            m_needExpLabel.text = "0";
        // At max level the bar shows a full bar at the current experience; the level passed to
        // setExp is lowered by m_levelUp so the bar can show the levels just gained.
        if(selectPlayerCard.level >= selectPlayerCard.maxLevel)
        {
            m_levelBar.setExp(selectPlayerCard.exp, selectPlayerCard.exp, selectPlayerCard.level - m_levelUp, m_levelUp);
            m_needExpLabel.text = "0";
        }else if(m_clickable)
        {
            m_levelBar.setExp(selectPlayerCard.exp, nextLevelTotalExp, selectPlayerCard.level - m_levelUp, m_levelUp);
            m_levelBar.expectExp = currExp;
        }else{
            m_levelBar.expectExp = currExp;
            m_levelBar.setExp(selectPlayerCard.exp, nextLevelTotalExp, selectPlayerCard.level - m_levelUp, m_levelUp);
        }

        int addLevel = 1;
        int tmpExp = CardConstants.instance().getPlayerTotalExpToReach(currLevel + addLevel);
        // Counts how many level thresholds the previewed experience crosses, capped at maxLevel.
        // Example: level 5, max 10, experience past the level-7 total but not level 8: addLevel
        // goes 1, 2, 3 and then drops to 2. With max 6 the cap stops it at 1.
        while(currExp >= tmpExp && selectPlayerCard.maxLevel >= currLevel + addLevel)
        {
            addLevel++;
            tmpExp = CardConstants.instance().getPlayerTotalExpToReach(currLevel + addLevel);
        }
        addLevel--;

        // Stops any blinking and level tweens from an earlier preview before new labels start
        // blinking.
        wipeAnimationCallBack();
        m_addLevelLabel.text = string.Empty;
        if(addLevel > 0)//升级
        {
            m_addLevelLabel.visible = true;
            m_addLevelLabel.text = "+" + addLevel;
            m_canLevelUp = addLevel;
            // Each stat gain is round(stat + levels × growth) − stat. Example: shoot 50, growth
            // 1.4, two levels: round(52.8) = 53, so +3. Gains of 0 or less show nothing.
            Hashtable archetype = m_archetypeData[selectPlayerCard.archetype] as Hashtable;
            int shootAdd = (int)(Math.Round(selectPlayerCard.shoot + addLevel * float.Parse(archetype["shooting"].ToString())) - selectPlayerCard.shoot);
            int dunkAdd = (int)(Math.Round(selectPlayerCard.dunk + addLevel * float.Parse(archetype["dunk"].ToString())) - selectPlayerCard.dunk);
            int defenseAdd = (int)(Math.Round(selectPlayerCard.defense + addLevel * float.Parse(archetype["defense"].ToString())) - selectPlayerCard.defense);
            int reboundAdd = (int)(Math.Round(selectPlayerCard.rebound + addLevel * float.Parse(archetype["rebound"].ToString())) - selectPlayerCard.rebound);
            int passAdd = (int)(Math.Round(selectPlayerCard.pass + addLevel * float.Parse(archetype["passing"].ToString())) - selectPlayerCard.pass);
            int awarenessAdd = (int)(Math.Round(selectPlayerCard.awareness + addLevel * float.Parse(archetype["awarenes"].ToString())) - selectPlayerCard.awareness);
            int speedAdd = (int)(Math.Round(selectPlayerCard.speed + addLevel * float.Parse(archetype["speed"].ToString())) - selectPlayerCard.speed);
                
            m_shootAddLabel.text = shootAdd <= 0 ? string.Empty : "+" + shootAdd;
            m_dunkAddLabel.text = dunkAdd <= 0 ? string.Empty : "+" + dunkAdd;
            m_defenseAddLabel.text = defenseAdd <= 0 ? string.Empty : "+" + defenseAdd;
            m_reboundAddLabel.text = reboundAdd <= 0 ? string.Empty : "+" + reboundAdd;
            m_passAddLabel.text = passAdd <= 0 ? string.Empty : "+" + passAdd;
            m_awarenessAddLabel.text = awarenessAdd <= 0 ? string.Empty : "+" + awarenessAdd;
            m_speedAddLabel.text = speedAdd <= 0 ? string.Empty : "+" + speedAdd;
            if(shootAdd > 0)
                m_blinkComponent.Add(m_shootAddLabel);
            if(dunkAdd > 0)
                m_blinkComponent.Add(m_dunkAddLabel);
            if(defenseAdd > 0)
                m_blinkComponent.Add(m_defenseAddLabel);
            if(reboundAdd > 0)
                m_blinkComponent.Add(m_reboundAddLabel);
            if(passAdd > 0)
                m_blinkComponent.Add(m_passAddLabel);
            if(awarenessAdd > 0)
                m_blinkComponent.Add(m_awarenessAddLabel);
            if(speedAdd > 0)
                m_blinkComponent.Add(m_speedAddLabel);
            m_blinkComponent.Add(m_addLevelLabel);
            // Every label in the list blinks without stopping until wipeAnimationCallBack clears
            // its tweens.
            foreach(UIContainer component in m_blinkComponent)
            {
                startBlink(component);
            }
        }else{
            m_canLevelUp = 0;
            // Right after a real training, the add labels hold the actual gains set by
            // refreshResult, so they are left as they are.
            if(m_levelUp <= 0)
            {
                m_shootAddLabel.text = string.Empty;
                m_dunkAddLabel.text = string.Empty;
                m_defenseAddLabel.text = string.Empty;
                m_reboundAddLabel.text = string.Empty;
                m_passAddLabel.text = string.Empty;
                m_awarenessAddLabel.text = string.Empty;
                m_speedAddLabel.text = string.Empty;
            }
        }
        // The real level gain is used for only one refresh.
        m_levelUp = 0;
    }
    //训练完成回调，播放训练动画
    private void trainFinished()
    {
        // Input is enabled again here, but the fly animation keeps m_flyFinish false until it
        // ends.
        m_clickable = true;
        //play animation
        trainAnimation();
    }
    
    //训练动画
    private void trainAnimation()
    {
        if(null != m_selectFeedCardMap)
        {
            int i = 1;
            
            string name_prefix = "feedCard";
            string img_suffix = "Btn";
            UIButton btn = null;
            UICardV2 card = null;
            float delayTime = 0f;

            // Stays false until the first fly tween completes and finishFlyAnimate runs.
            m_flyFinish = false;
            //更新已选材料卡片的内容并飞向训练对象
            foreach(Card selectCard in m_selectFeedCardMap.Keys)
            {
                if(i > 6)
                    break;
                btn = getView(name_prefix + i + img_suffix) as UIButton;
                card = getView(name_prefix + i) as UIButton as UICardV2; 
                btn.visible = false;
                //超能+无敌
                int powerup = m_game.user.deck.hasPowerup(selectCard);
                if(powerup == 2)
                    card.assignCard(selectCard, false, true);
                else if(powerup == 1)
                    card.assignCard(selectCard, true, false);
                else
                    card.assignCard(selectCard);
                // Each card flies to the center of the target card button, 30 pixels lower, and
                // each one starts 0.1 seconds after the one before.
                fly(card, m_firstCardBtn.x + m_firstCardBtn.width * 0.5f, 30 + m_firstCardBtn.y + m_firstCardBtn.height * 0.5f, delayTime);
                delayTime += 0.1f;
                i++;
            }
        }
    }

    private void fly(UIContainer p_uicontainer, float p_x, float p_y, float p_delayTime)
    {
        UIContainer uicontainer = p_uicontainer;
        // Shortening the tween by the delay makes every card land at 0.7 seconds; the sixth card,
        // delayed 0.5, flies for 0.2.
        float tweenTime = 0.7f - p_delayTime;
        float delayTime = p_delayTime;

        uicontainer.tweenTo(tweenTime, delayTime, new Hash[]{
            new Hash{{"target", TargetVar.X}, {"value", p_x}},
            new Hash{{"target", TargetVar.Y}, {"value", p_y}},
            new Hash{{"target", TargetVar.alpha}, {"value", 0.01f}}
        }, toCallable<UIContainer>(recoverNormal));
    }

    private void recoverNormal(UIContainer p_uicontainer)
    {
        p_uicontainer.visible = false;
        // Every flying card calls this, but finishFlyAnimate acts only on the first call.
        finishFlyAnimate();
    }
    
    private void finishFlyAnimate()
    {
        if(!m_flyFinish)
        {
            // Setting the flag first makes the remaining fly callbacks do nothing.
            m_flyFinish = true;
            refreshCards();   
            PlayerCard previewCard = m_selectCard as PlayerCard;
            // The trained card becomes the target, and refreshResult compares the old card with it
            // to show the real level and stat gains.
            m_selectCard = m_trainedCard;   
            m_selectFeedCardMap.Clear();
            refreshResult(previewCard as PlayerCard, m_trainedCard as PlayerCard);
            // Runs with an empty feed map, so the preview adds nothing, and m_levelUp keeps the
            // real gain labels visible.
            refreshFeedCards();
            startLevelUpAnimate();
            
            Wallet wallet = m_game.user.wallet;
            m_coins.tickToValue(wallet.igc);
            m_diamonds.tickToValue(m_game.user.wish);
        }
    }
    
    /// <summary>
    /// Shows p_card's total stats and level; when p_resultCard is given, it shows the base-stat
    /// increase for each stat that grew and records the levels that startLevelUpAnimate rolls
    /// through.
    /// </summary>
    private void refreshResult(PlayerCard p_card, PlayerCard p_resultCard)
    {
        wipeAnimationCallBack();
        string shoot = string.Empty;
        string defense = string.Empty;
        string dunk = string.Empty;
        string rebound = string.Empty;
        string pass = string.Empty;
        string awareness = string.Empty;
        string speed = string.Empty;
        if(null != p_card)
        {
            m_levelLabel.text = string.Empty + p_card.level;
            m_maxLvLabel.text = "最高等级 <color=#F24451> " + p_card.maxLevel + "</color>";
            shoot = shoot + p_card.totalShoot;
            defense = defense + p_card.totalDefense;
            dunk = dunk + p_card.totalDunk;
            rebound = rebound + p_card.totalRebound;
            pass = pass + p_card.totalPass;
            awareness = awareness + p_card.totalAwareness;
            speed = speed + p_card.totalSpeed;
        }
        else
        {
            m_levelLabel.text = string.Empty;
            m_maxLvLabel.text = string.Empty;
        }
        
        m_shootLabel.text = Localization.getString("TXT_CARD_SHOOT") + "  " + shoot;
        m_defenseLabel.text = Localization.getString("TXT_CARD_DEFENSE") + "  " + defense;
        m_dunkLabel.text = Localization.getString("TXT_CARD_DUNK") + "  " + dunk;
        m_reboundLabel.text = Localization.getString("TXT_CARD_REBOUND") + "  " + rebound;
        m_passLabel.text = Localization.getString("TXT_CARD_PASS") + "  " + pass;
        m_awarenessLabel.text = Localization.getString("TXT_CARD_AWARENESS") + "  " + awareness;
        m_speedLabel.text = Localization.getString("TXT_CARD_SPEED") + "  " + speed;
        
        string shootAdd = string.Empty;
        string defenseAdd = string.Empty;
        string dunkAdd = string.Empty;
        string reboundAdd = string.Empty;
        string passAdd = string.Empty;
        string awarenessAdd = string.Empty;
        string speedAdd = string.Empty;
        if(null != p_resultCard)
        {
            m_levelLabel.text = string.Empty + p_resultCard.level;
            // The max-level text uses another color once the result reaches the card's max level.
            if(p_resultCard.level == p_card.maxLevel)
                m_maxLvLabel.text = "最高等级 <color=#00ff00> " + p_card.maxLevel + "</color>";
            else
                m_maxLvLabel.text = "最高等级 <color=#F24451> " + p_card.maxLevel + "</color>";
            shootAdd = shootAdd + (p_resultCard.shoot <= p_card.shoot ? string.Empty : "+" + (p_resultCard.shoot - p_card.shoot));
            defenseAdd = defenseAdd + (p_resultCard.defense <= p_card.defense ? string.Empty : "+" + (p_resultCard.defense - p_card.defense));
            dunkAdd = dunkAdd + (p_resultCard.dunk <= p_card.dunk ? string.Empty : "+" + (p_resultCard.dunk - p_card.dunk));
            reboundAdd = reboundAdd + (p_resultCard.rebound <= p_card.rebound ? string.Empty : "+" + (p_resultCard.rebound - p_card.rebound));
            passAdd = passAdd + (p_resultCard.pass <= p_card.pass ? string.Empty : "+" + (p_resultCard.pass - p_card.pass));
            awarenessAdd = awarenessAdd + (p_resultCard.awareness <= p_card.awareness ? string.Empty : "+" + (p_resultCard.awareness - p_card.awareness));
            speedAdd = speedAdd + (p_resultCard.speed <= p_card.speed ? string.Empty : "+" + (p_resultCard.speed - p_card.speed));
            
        }
        m_shootAddLabel.text = shootAdd;
        m_defenseAddLabel.text = defenseAdd;
        m_dunkAddLabel.text = dunkAdd;
        m_reboundAddLabel.text = reboundAdd;
        m_passAddLabel.text = passAdd;
        m_awarenessAddLabel.text = awarenessAdd;
        m_speedAddLabel.text = speedAdd;
        
        PlayerCard result = p_resultCard;
        // A call with no result only redraws the totals and clears the gain labels.
        if(null == result)
            return;
        m_firstCard.assignCard(result);
        // m_levelUp lets the next refreshFeedCards keep the real gains on screen.
        m_levelUp = result.level - p_card.level;
        m_currentLevel = p_card.level;
        m_endLevel = result.level;
    }
    
    private void toStore()
    {
        BaseService.apiData.Clear();
        BaseService.apiData["storeCategory"] = Convert.ToInt32(eStoreCategories.TRAINING);
        // Sets the state to come back to, so leaving the store returns to this screen.
        UIWindowWithBar.s_backState = GameState.GOTO_TRAINPLAYER;
        m_game.handleMessage((int)GameMain.eInternalMessages.STATE, GameState.GOTO_STORE);
    }
    
    /// <summary>
    /// Candidates for the target: players in the lineup come first, followed by the other deck
    /// players sorted by sortDeck mode 0, and max-level players are left out of both.
    /// </summary>
    public virtual void refreshCards()
    {
        m_cards.Clear();
        UnityScript.Lang.Array cardsFromDeck = m_game.user.deckCards;
        UnityScript.Lang.Array lineup = m_game.user.lineup;
        PlayerCard card = null;
        
        //只能选择球员，且当前不是满级的球员
        foreach(Card _card in cardsFromDeck)
        {
            card = _card as PlayerCard;
            if(null != card && TYPE_PLAYER == card.type && card.level < card.maxLevel)
            {
                m_cards.Add(_card);
            }
        }
        
        m_cards = m_game.user.deck.sortDeck(m_cards, 0);
        
        UnityScript.Lang.Array tmpCards = new UnityScript.Lang.Array();
        foreach(Card _card in lineup)
        {
            card = _card as PlayerCard;
            if(null != card && TYPE_PLAYER == card.type && card.level < card.maxLevel)
            {
                tmpCards.Add(_card);
            }
        }
        m_cards = tmpCards.Concat(m_cards);
    }
    
    public override void update()
    {
        base.update();
        // Polled every frame; the training result arrives in the shared apiData table, and
        // clearing it makes sure the result is handled only once.
        Card trainedCard = BaseService.apiData["trainedCard"] as Card;
        if(null != trainedCard)
        {
            m_trainedCard = trainedCard;
            trainFinished();
            BaseService.apiData.Clear();
        }
        // The training tutorial is started at most once for each instance of this screen.
        if(!m_fteTrain && TutorialController.isStatus(Tutorial.TrainPlayer))
        {
            m_fteTrain = true;
            TutorialController.run();
        }
    }
    
    /// <summary>
    /// Stops every blink and level tween and puts the level labels back in their resting state: the
    /// main label shows the target's level at y 22, and the two spare labels are visible but fully
    /// transparent.
    /// </summary>
    private void wipeAnimationCallBack()
    {
        UILabel levelLabel0 = getView("levelLabel0") as UILabel;
        UILabel levelLabel2 = getView("levelLabel2") as UILabel;
        
        PlayerCard selectPlayerCard = m_selectCard as PlayerCard;
        if(null != selectPlayerCard)
            m_levelLabel.text = string.Empty + selectPlayerCard.level;
        levelLabel0.wipeTweens();
        levelLabel2.wipeTweens();
        m_shootAddLabel.alpha = 1;
        m_defenseAddLabel.alpha = 1;
        m_dunkAddLabel.alpha = 1;
        m_reboundAddLabel.alpha = 1;
        m_passAddLabel.alpha = 1;
        m_awarenessAddLabel.alpha = 1;
        m_speedAddLabel.alpha = 1;
        m_addLevelLabel.wipeTweens();
        m_levelLabel.wipeTweens();
        m_shootAddLabel.wipeTweens();
        m_defenseAddLabel.wipeTweens();
        m_dunkAddLabel.wipeTweens();
        m_reboundAddLabel.wipeTweens();
        m_passAddLabel.wipeTweens();
        m_awarenessAddLabel.wipeTweens();
        m_speedAddLabel.wipeTweens();
        m_levelLabel.textColor = "0xffffff";
        m_levelLabel.alpha = 1;
        m_levelLabel.visible = true;
        m_levelLabel.y = 22;
        levelLabel0.alpha = 0;
        levelLabel2.alpha = 0;
        levelLabel0.visible = true;
        levelLabel2.visible = true;
        
        m_blinkComponent.Clear();
    }
    
    /// <summary>
    /// Together with blinkBack this forms an endless loop that fades to nearly invisible and back,
    /// 0.8 seconds each way.
    /// </summary>
    private void startBlink(UIContainer p_container)
    {
        if(null != p_container)
        {
            p_container.tweenTo(0.8f, 0, new Hash[]{
                new Hash{{"target", TargetVar.alpha}, {"value", 0.05f}}
            }, toCallable<UIContainer>(blinkBack));
        }
    }
    
    private void blinkBack(UIContainer p_container)
    {
        if(null != p_container)
        {
            p_container.tweenTo(0.8f, 0, new Hash[]{
                new Hash{{"target", TargetVar.alpha}, {"value", 1}}
            }, toCallable<UIContainer>(startBlink));
        }
    }
    
    /// <summary>
    /// Rolls the level number up one step at a time, rotating through three labels so the label
    /// sliding out, the label sliding in and the spare one trade places each step. Example, level 5
    /// to 7: 5 slides out and 6 in, then 6 out and 7 in, then the last call finds no steps left and
    /// shows 7 on the main label.
    /// </summary>
    private void startLevelUpAnimate()
    {
        UILabel levelLabel0 = getView("levelLabel0") as UILabel;
        UILabel levelLabel2 = getView("levelLabel2") as UILabel;
        m_levelLabel.visible = true;
        levelLabel0.visible = true;
        levelLabel2.visible = true;
        // Finishing state: stops tweens and shows only the main label at the final level.
        if(m_currentLevel >= m_endLevel)
        {
            m_levelLabel.wipeTweens();
            levelLabel0.wipeTweens();
            levelLabel2.wipeTweens();
            m_levelLabel.text = string.Empty + m_currentLevel;
            m_levelLabel.alpha = 1;
            m_levelLabel.y = 22;
            
            levelLabel0.alpha = 0;
            levelLabel2.alpha = 0;
            levelLabel0.visible = false;
            levelLabel2.visible = false;
        }else if(m_iteration == 0){
            m_iteration++;
            m_levelLabel.text = string.Empty + m_currentLevel;
            levelLabel2.text = string.Empty + (m_currentLevel + 1);
            swipeUp(m_levelLabel, levelLabel2, levelLabel0, toCallable(startLevelUpAnimate));
            m_currentLevel++;
        }else if(m_iteration == 1){
            m_iteration++;
            levelLabel2.text = string.Empty + m_currentLevel;
            levelLabel0.text = string.Empty + (m_currentLevel + 1);
            swipeUp(levelLabel2, levelLabel0, m_levelLabel, toCallable(startLevelUpAnimate));
            m_currentLevel++;
        }else if(m_iteration == 2){
            m_iteration = 0;
            levelLabel0.text = string.Empty + m_currentLevel;
            m_levelLabel.text = string.Empty + (m_currentLevel + 1);
            swipeUp(levelLabel0, m_levelLabel, levelLabel2, toCallable(startLevelUpAnimate));
            m_currentLevel++;
        }
        
    }
    
    /// <summary>
    /// Slides p_out up from y 22 to 4 while it fades out, and slides p_in up from y 40 to 22 while
    /// it fades in, both over 1 second; only p_in's tween calls p_finishSwipe, and p_nextIn is kept
    /// transparent.
    /// </summary>
    private void swipeUp(UIContainer p_out, UIContainer p_in, UIContainer p_nextIn, Boo.Lang.ICallable p_finishSwipe)
    {
        p_out.y = 22;
        p_in.y = 40;
        p_in.alpha = 0;
        p_nextIn.alpha = 0;
        p_out.tweenTo(1f, 0, new Hash[]{
            new Hash{{"target", TargetVar.Y}, {"value", 4}},
            new Hash{{"target", TargetVar.alpha}, {"value", (float)0}}
        }, null);
        
        p_in.tweenTo(1f, 0, new Hash[]{
            new Hash{{"target", TargetVar.Y}, {"value", 22}},
            new Hash{{"target", TargetVar.alpha}, {"value", 1}}
        }, p_finishSwipe);
    }
    
    public override void dispose()
    {
        base.dispose();
        
        // The static fields are cleared so the next time the screen opens it has no preselected
        // card and no return state.
        curPlayerCard = null;
        prevScreen = string.Empty;
        
        m_trainedCard = null;
        m_selectFeedCardMap = null;
        m_selectCard = null;
        m_cards = null;
        m_levelLabel = null;
        m_maxLvLabel = null;
        m_shootLabel = null;
        m_shootAddLabel = null;
        m_defenseLabel = null;
        m_defenseAddLabel = null;
        m_dunkLabel = null;
        m_dunkAddLabel = null;
        m_reboundLabel = null;
        m_reboundAddLabel = null;
        m_passLabel = null;
        m_passAddLabel = null;
        m_awarenessLabel = null;
        m_awarenessAddLabel = null;
        m_speedLabel = null;
        m_speedAddLabel = null;
        m_addExpLabel = null;
        m_needExpLabel = null;
        m_firstCard = null;
        m_firstCardBtn = null;
        m_trainedCard = null;
        m_wishBtn = null;
        m_oneKeyBtn = null;
        m_checkBoxYes = null;
        m_moneyLabel = null;
        m_levelBar = null;
        m_preLevelLabel = null;
        m_blinkComponent = null;
        m_flyPositionMap = null;
    }

    /// <summary>
    /// Turns a parameterless action into a Boo ICallable that the UI callbacks can take; the
    /// arguments are ignored and null is returned.
    /// </summary>
    private static ICallable toCallable(System.Action p_action)
    {
        return new CallableAdapter(delegate(object[] p_args)
        {
            p_action();
            return null;
        });
    }

    private static ICallable toCallable<T>(System.Action<T> p_action)
    {
        return new CallableAdapter(delegate(object[] p_args)
        {
            // Passes the first argument cast to T, or default(T) when no arguments are given; an
            // argument of another type makes the cast throw.
            p_action(null != p_args && p_args.Length > 0 ? (T)p_args[0] : default(T));
            return null;
        });
    }

    /// <summary>
    /// Minimal ICallable that hands each Call to the stored delegate.
    /// </summary>
    private class CallableAdapter : ICallable
    {
        private System.Func<object[], object> m_call;

        public CallableAdapter(System.Func<object[], object> p_call)
        {
            m_call = p_call;
        }

        public object Call(object[] p_args)
        {
            return m_call(p_args);
        }
    }
}
