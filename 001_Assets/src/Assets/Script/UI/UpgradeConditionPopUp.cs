/// <summary>
/// Shows a club upgrade popup that compares the current and next-level team, exchange and booth
/// counts, along with the coin and popularity the upgrade costs, and sends the upgrade request once
/// the player confirms. The constructor loads the layout and caches its labels. initData then fills
/// them from a hashtable and stores the four numbers that canLevelUp compares. When the club lacks
/// coin or popularity, the level-up button is grayed and stripped of its callbacks. Otherwise a
/// click opens a confirmation popup whose callback, confirmUpgrade, writes the request into the
/// shared BaseService.apiData and posts GameState.UPGRADE_CLUB to the game. Clicking the background
/// disposes the popup.
/// </summary>
[System.Serializable]
public class UpgradeConditionPopUp : UIContainer
{
    private GameMain m_game;
    private UIButton m_levelUpBtn;
    private UILabel m_oldClubLevel;
    private UILabel m_oldTeamNum;
    private UILabel m_oldExchangeNum;
    private UILabel m_oldBoothNum;
    private UILabel m_clubCurrentCoin;
    private UILabel m_clubPopularity;
    private UILabel m_newClubLevel;
    private UILabel m_upgradeCoin;
    private UILabel m_upgradePopularity;
    private UILabel m_newTeamNum;
    private UILabel m_newExchangeNum;
    private UILabel m_newBoothNum;
    private int m_clubCurrentCoinNum;
    private int m_upgradeCoinNum;
    private int m_clubPopularityNum;
    private int m_upgradePopularityNum;
    private int m_addTeamMum;

    public UpgradeConditionPopUp(GameMain p_game) : base(true)
    {
        m_game = p_game;
        this.parseFile("UIData/UpgradeConditionPopUp");
        this.name = "upgradeConditionPopUp";
        // _setupLocal must run before _addListener, because _addListener attaches the click
        // handler to the m_levelUpBtn that _setupLocal caches.
        this._setupLocal();
        this._addListener();
    }

    private void _setupLocal()
    {
        m_levelUpBtn = this.getView("levelUpBtn") as UIButton;
        m_oldTeamNum = this.getView("oldTeamNum") as UILabel;
        m_oldExchangeNum = this.getView("oldExchangeNum") as UILabel;
        m_oldBoothNum = this.getView("oldBoothNum") as UILabel;
        m_clubCurrentCoin = this.getView("clubCurrentCoin") as UILabel;
        m_clubPopularity = this.getView("clubPopularity") as UILabel;
        m_newTeamNum = this.getView("newTeamNum") as UILabel;
        m_newExchangeNum = this.getView("newExchangeNum") as UILabel;
        m_newBoothNum = this.getView("newBoothNum") as UILabel;
        m_upgradeCoin = this.getView("upgradeCoin") as UILabel;
        m_upgradePopularity = this.getView("upgradePopularity") as UILabel;
        (this.getView("background") as UIButton).addClickCallback(new ActionCallback(closePopup));
        UIImage iconImage = this.getView("iconImage") as UIImage;
        // The logo path appends the club's logoId to a fixed prefix, so a logoId of 7 loads
        // "Club/Logo/logo-7".
        iconImage.image = (("Club/Logo/logo-") + m_game.user.club.logoId);
        UIColorImage bgColor = this.getView("BGColor") as UIColorImage;
        bgColor.alpha = 0.6f;
    }

    /// <summary>
    /// Every numeric key is read through int.Parse on its ToString, so a missing key or a
    /// non-numeric value throws instead of showing a default.
    /// </summary>
    public virtual void initData(System.Collections.Hashtable p_data)
    {
        m_oldTeamNum.text = Localization.getString("TXT_LABEL_CLUB_TEAM") + p_data["oldTeamNum"];
        m_oldExchangeNum.text = Localization.getString("TXT_LABEL_EXCHANGE_STORE") + p_data["oldExchangeNum"];
        m_oldBoothNum.text = Localization.getString("TXT_LABEL_CLUB_BOOTH_NUM") + p_data["oldBoothNum"];
        m_clubCurrentCoinNum = int.Parse(p_data["clubCurrentCoin"].ToString());
        // Integer division shows coin in units of 10000, rounded down: 125000 coin appears as 12
        // followed by the unit label.
        m_clubCurrentCoin.text = Localization.getString("TXT_LABEL_CLUB_CURR_COIN") + (m_clubCurrentCoinNum / 10000) + Localization.getString("TXT_LABEL_CLUB_WAN");
        m_clubPopularity.text = Localization.getString("TXT_LABEL_CLUB_CURR_POP") + p_data["clubPopularity"];
        m_clubPopularityNum = int.Parse(p_data["clubPopularity"].ToString());
        m_newTeamNum.text = Localization.getString("TXT_LABEL_CLUB_TEAM") + p_data["newTeamNum"];
        m_newExchangeNum.text = Localization.getString("TXT_LABEL_EXCHANGE_STORE") + p_data["newExchangeNum"];
        m_newBoothNum.text = Localization.getString("TXT_LABEL_CLUB_BOOTH_NUM") + p_data["newBoothNum"];
        m_upgradeCoinNum = int.Parse(p_data["upgradeCoin"].ToString());
        m_upgradeCoin.text = Localization.getString("TXT_LABEL_CLUB_CUT_COIN") + (m_upgradeCoinNum / 10000) + Localization.getString("TXT_LABEL_CLUB_WAN");
        m_upgradePopularity.text = Localization.getString("TXT_LABEL_CLUB_CUT_POP") + p_data["upgradePopularity"];
        m_upgradePopularityNum = int.Parse(p_data["upgradePopularity"].ToString());
        // Each added count is new minus old, so oldTeamNum 3 and newTeamNum 5 give 2. m_addTeamMum
        // is kept so it can be sent with the upgrade request.
        m_addTeamMum = int.Parse(p_data["newTeamNum"].ToString()) - int.Parse(p_data["oldTeamNum"].ToString());
        (this.getView("addTeamNum") as UILabel).text = (string.Empty) + m_addTeamMum;
        (this.getView("addExchangeNum") as UILabel).text = (string.Empty) + (int.Parse(p_data["newExchangeNum"].ToString()) - int.Parse(p_data["oldExchangeNum"].ToString()));
        (this.getView("addBoothNum") as UILabel).text = (string.Empty) + (int.Parse(p_data["newBoothNum"].ToString()) - int.Parse(p_data["oldBoothNum"].ToString()));
        // This check needs all four numbers parsed above. On failure the button gets gray art and
        // loses every click callback, so levelUp is never reached.
        if (!this.canLevelUp())
        {
            m_levelUpBtn.normalState = "HUD/V2/Home_btn_gray_normal";
            m_levelUpBtn.overState = "HUD/V2/Home_btn_gray_normal";
            m_levelUpBtn.downState = "HUD/V2/Home_btn_gray_normal";
            m_levelUpBtn.wipeCallbacks();
        }
        (this.getView("oldLevel") as UILabel).text = "Lv." + p_data["oldClubLevel"];
        (this.getView("newLevel") as UILabel).text = "Lv." + p_data["newClubLevel"];
    }

    public virtual void fixX()
    {
        this.x = (this.x + (UIElement.s_fixedX / UIElement.s_screenXFactor));
    }

    private void _addListener()
    {
        m_levelUpBtn.addClickCallback(new ButtonCallable(levelUp));
    }

    private void levelUp(UIButton p_btn)
    {
        // The condition is checked again before the confirmation popup opens.
        if (this.canLevelUp())
        {
            ConfirmPopup confirmPopup = m_game.getUI().showScreenOver(8) as ConfirmPopup;
            // The message is built from the club's current level and that level plus one, not from
            // the levels passed to initData, and it shows the cost in units of 10000.
            confirmPopup.setContent(("球会将从" + m_game.user.club.clubLevel + "级上升至" + (m_game.user.club.clubLevel + 1) + "级，花费金币" + (m_upgradeCoinNum / 10000) + Localization.getString("TXT_LABEL_CLUB_WAN") + "。"));
            confirmPopup.addCallback(new ActionCallback(confirmUpgrade));
        }
    }

    private bool canLevelUp()
    {
        // Coin is tested before popularity and returns early, so when both fall short only the
        // coin label is highlighted.
        if (m_clubCurrentCoinNum < m_upgradeCoinNum)
        {
            this.highLight(m_upgradeCoin);
            return false;
        }
        if (m_clubPopularityNum < m_upgradePopularityNum)
        {
            this.highLight(m_upgradePopularity);
            return false;
        }
        return true;
    }

    private void highLight(UILabel p_label)
    {
        p_label.textColor = "0xE84848";
    }

    internal void closePopup()
    {
        this.dispose();
    }

    internal void confirmUpgrade()
    {
        // apiData is a shared table, so it is cleared first to drop keys left by any earlier
        // request before the upgrade fields are written and the message is sent.
        BaseService.apiData.Clear();
        BaseService.apiData["upgrade"] = "true";
        BaseService.apiData["needPopularity"] = m_upgradePopularityNum;
        BaseService.apiData["needCoin"] = m_upgradeCoinNum;
        BaseService.apiData["addTeamMum"] = m_addTeamMum;
        m_game.handleMessage(0, GameState.UPGRADE_CLUB);
    }
}
