/*
 * Drives the club monthly sign-in popup: it loads a layout, draws one reward cell per entry of the
 * club's sign-in list, and sends sign-in requests. The field m_lastSignInNum links the parts.
 * drawItem and markup set it to the index of a signed cell, and signIn and reSignIn request index
 * m_lastSignInNum + 1. A request only fills BaseService.apiData and posts GameState.CLUB_SIGNIN
 * through handleMessage. The popup then offers markup, updateBtnDiamond and enableSignBtn for
 * updating the view afterwards.
 */
using System;
using UnityScript.Lang;

[System.Serializable]
public class ClubSignInPopUp : UIContainer
{
    private GameMain m_game;

    private UIButton m_reSignInBtn;

    private UIButton m_signInBtn;

    private UILabel m_sigInTimesLab;

    private UIPageTable m_pageTable;

    private int m_signInTimes;

    private string COIN_ICON = "HUD/V2/Money";

    private string DIAMOND_ICON = "HUD/V2/Diamond";

    private string GIFT_ICON = "Club/SignIn/gift";

    private string CONTR_ICON = "Club/SignIn/contribution";

    private string PLAYER_DIA_ICON = "Club/SignIn/diamond_player";

    private string PLAYER_GRE_ICON = "Club/SignIn/green_player";

    private string PLAYER_ORG_ICON = "Club/SignIn/orange_player";

    private string PLAYER_PUR_ICON = "Club/SignIn/purple_player";

    private string PLAYER_RED_ICON = "Club/SignIn/red_player";

    /// <summary>
    /// Index of the last signed cell. At -1, with nothing marked, the next sign-in targets index 0.
    /// </summary>
    private int m_lastSignInNum = -1;

    /// <summary>
    /// Upper bound for m_lastSignInNum when signing. It is replaced in _setupLocal by the list
    /// length minus one, so 27 only holds until then.
    /// </summary>
    private int MAX_COUNT = 27;

    private int MAX_RESIGNIN_TIMES = 3;

    public ClubSignInPopUp(GameMain p_game) : base(true)
    {
        ClubSignInPopUp self = this;
        this.m_game = p_game;
        this.parseFile("UIData/ClubSignInPopUp");
        base.name = "clubSignInPopUp";
        self._setupLocal();
        self._addListener();
    }

    private void _setupLocal()
    {
        this.m_reSignInBtn = ((object)this.getView("reSignInBtn")) as UIButton;
        this.m_signInBtn = ((object)this.getView("signInBtn")) as UIButton;
        this.m_pageTable = ((object)this.getView("pageTable")) as UIPageTable;
        this.m_sigInTimesLab = ((object)this.getView("numLabel")) as UILabel;
        this.m_sigInTimesLab.text = Localization.getString("TXT_LABEL_COUNT_SIGNIN_MOUTH") + "<color=#45CD26>" + m_game.user.club.signInTimes + "</color>";
        // Kept as a local counter so the label can be bumped on each click without rereading the
        // club data.
        this.m_signInTimes = m_game.user.club.signInTimes;
        // The page table calls drawItem for each entry, passing the entry's hashtable and its
        // index. drawItem sets m_lastSignInNum from entries already marked as signed.
        m_pageTable.callback = new CallableAdapter(this.drawItem);
        m_pageTable.data = m_game.user.club.signInVos;
        m_pageTable.draw();
        if (m_game.user.club.isSignIn)
        {
            m_signInBtn.enabled = false;
        }
        ((UILabel)this.getView("mouth")).text = DateTime.Now.Month + Localization.getString("TXT_LABEL_MOUTH");
        UIColorImage bgColor = ((object)this.getView("BGColor")) as UIColorImage;
        bgColor.alpha = 0.6f;
        // With 28 entries this gives 27, so signing is allowed while m_lastSignInNum is below 27,
        // which makes the highest index requested 27, the last entry.
        MAX_COUNT = m_game.user.club.signInVos.length - 1;
        UnityEngine.Debug.Log("MAX_COUNT " + MAX_COUNT);
        UnityEngine.Debug.Log("m_lastSignInNum " + m_lastSignInNum);
    }

    public virtual void enableSignBtn()
    {
        this.m_signInBtn.enabled = false;
    }

    private void _addListener()
    {
        ((UIButton)this.getView("background")).addClickCallback(new ActionCallback(() => ((UIContainer)this).dispose()));
        m_signInBtn.addClickCallback(new ButtonCallable(this.signIn));
        // A repair cost of zero means the diamond sign-in is not offered, so that button only
        // shows a notice. Otherwise it opens a cost confirmation first. Callbacks are wiped before
        // adding so only one handler stays attached.
        if (m_game.user.club.repairSignInDiamond == 0)
        {
            m_reSignInBtn.wipeCallbacks();
            m_reSignInBtn.addClickCallback(new ButtonCallable(this.onNotice));
        }
        else
        {
            m_reSignInBtn.wipeCallbacks();
            m_reSignInBtn.addClickCallback(new ButtonCallable(this.onReSignIn));
        }
    }

    private void signIn(UIButton p_btn)
    {
        // Only used on the branch where every cell is already signed.
        InfoPopup popup = null;
        if (m_lastSignInNum < MAX_COUNT)
        {
            // The counter and label change locally before the request is handled.
            this.m_signInTimes++;
            this.m_sigInTimesLab.text = Localization.getString("TXT_LABEL_COUNT_SIGNIN_MOUTH") + "<color=#45CD26>" + this.m_signInTimes + "</color>";
            UnityScript.Lang.Array signInVos = m_game.user.club.signInVos;
            UnityEngine.Debug.Log("si m_lastSignInNum " + m_lastSignInNum);
            // Worked case: if cells 0 to 4 are signed, m_lastSignInNum is 4 and this reads entry
            // 5, whose clubSignInId and index 5 go into the request.
            System.Collections.Hashtable signInVo = signInVos[m_lastSignInNum + 1] as System.Collections.Hashtable;
            int clubSignInId = UnityBuiltins.parseInt(signInVo["clubSignInId"].ToString());
            // apiData is shared, so it is cleared before the fields for this request are written.
            BaseService.apiData.Clear();
            BaseService.apiData["index"] = m_lastSignInNum + 1;
            BaseService.apiData["clubSignInId"] = clubSignInId;
            // The string "true" marks a regular sign-in. reSignIn sends "false" for the paid
            // variant.
            BaseService.apiData["signIn"] = "true";
            m_game.handleMessage(0, GameState.CLUB_SIGNIN);
        }
        else
        {
            popup = ((InfoPopup)(m_game.getUI().showScreenOver(41)));
            popup.showIcon(false);
            popup.setContent(Localization.getString("TXT_CONFIRM_MAX_SIGNIN"));
            // After the last cell, the button is disabled so further clicks stop.
            p_btn.enabled = false;
        }
    }

    private void onReSignIn(UIButton p_btn)
    {
        ConfirmPopup popup;
        popup = ((ConfirmPopup)(m_game.getUI().showScreenOver(8)));
        // The message embeds the current repair cost. The actual sign-in runs only from the
        // confirm callback.
        popup.setContent("本次钻石签到将会扣除 " + m_game.user.club.repairSignInDiamond + " 钻石");
        popup.addCallback(new ActionCallback(delegate()
        {
            this.reSignIn(p_btn);
        }));
    }

    private void onNotice(UIButton p_btn)
    {
        InfoPopup popup = ((InfoPopup)(m_game.getUI().showScreenOver(41)));
        popup.showIcon(false);
        popup.setContent(Localization.getString("每天最多三次“钻石签到”机会"));
    }

    private void reSignIn(UIButton p_btn)
    {
        InfoPopup popup = null;
        // Captured before deduction so the club screen can update from the old amount.
        int oldDiamond = ((User)m_game.user).wallet.diamond;
        // If the cost exceeds the balance, a shortage notice is shown and nothing else changes.
        if (m_game.user.club.repairSignInDiamond > oldDiamond)
        {
            popup = ((InfoPopup)(m_game.getUI().showScreenOver(41)));
            popup.showIcon(false);
            popup.setContent(Localization.getString("TXT_LABEL_LACKDIAMOND"));
        }
        else if (m_lastSignInNum < MAX_COUNT)
        {
            this.m_signInTimes++;
            this.m_sigInTimesLab.text = Localization.getString("TXT_LABEL_COUNT_SIGNIN_MOUTH") + "<color=#45CD26>" + this.m_signInTimes + "</color>";
            ((User)m_game.user).wallet.addDiamond(-m_game.user.club.repairSignInDiamond);
            this.updateDiamondAndCoins(oldDiamond);
            UnityScript.Lang.Array signInVos = m_game.user.club.signInVos;
            System.Collections.Hashtable signInVo = signInVos[m_lastSignInNum + 1] as System.Collections.Hashtable;
            int clubSignInId = UnityBuiltins.parseInt(signInVo["clubSignInId"].ToString());
            BaseService.apiData.Clear();
            BaseService.apiData["index"] = m_lastSignInNum + 1;
            BaseService.apiData["clubSignInId"] = clubSignInId;
            BaseService.apiData["signIn"] = "false";
            m_game.handleMessage(0, GameState.CLUB_SIGNIN);
        }
        else
        {
            popup = ((InfoPopup)(m_game.getUI().showScreenOver(41)));
            popup.showIcon(false);
            popup.setContent(Localization.getString("TXT_CONFIRM_MAX_SIGNIN"));
            p_btn.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing if no screen named "clubScreen" is found.
    /// </summary>
    public virtual void updateDiamondAndCoins(int p_oldDiamond)
    {
        ClubScreen clubScreen = ((ClubScreen)(m_game.getUI().findScreenByName("clubScreen")));
        if (clubScreen != null)
        {
            clubScreen.updateDiamond(p_oldDiamond);
        }
    }

    /// <summary>
    /// Only a next cost of zero changes anything: the repair button then switches to the notice
    /// handler. Other values leave its current handler in place.
    /// </summary>
    public virtual void updateBtnDiamond(int p_nextDiamond)
    {
        if (p_nextDiamond == 0)
        {
            m_reSignInBtn.wipeCallbacks();
            m_reSignInBtn.addClickCallback(new ButtonCallable(this.onNotice));
        }
    }

    /// <summary>
    /// Greys out the cell at p_index the same way drawItem does for signed entries, and makes it
    /// the new base for the next sign-in index.
    /// </summary>
    public virtual void markup(int p_index)
    {
        // Cell parts are found by name plus "." plus the cell index.
        UIImage signedMark = ((UIImage)m_pageTable.getView("hasSignIn." + p_index));
        UIImage icon = ((UIImage)m_pageTable.getView("icon." + p_index));
        UILabel numLabel = ((UILabel)m_pageTable.getView("numLabel." + p_index));
        signedMark.visible = true;
        icon.alpha = 0.5f;
        numLabel.alpha = 0.5f;
        UnityEngine.Debug.Log("bef m m_lastSignInNum " + m_lastSignInNum);
        m_lastSignInNum = p_index;
        UnityEngine.Debug.Log("aft m m_lastSignInNum " + m_lastSignInNum);
    }

    /// <summary>
    /// Reads every numeric field regardless of reward type, so each entry needs all of them.
    /// bool.Parse throws unless signIn holds text equal to true or false.
    /// </summary>
    public virtual void drawItem(System.Collections.Hashtable p_data, int p_index)
    {
        int coin = UnityBuiltins.parseInt(p_data["coin"].ToString());
        int diamond = UnityBuiltins.parseInt(p_data["diamond"].ToString());
        int contribution = UnityBuiltins.parseInt(p_data["contribution"].ToString());
        int count = UnityBuiltins.parseInt(p_data["count"].ToString());
        // Gift cells always display a quantity of 1.
        int giftCount = 1;
        int rewardType = UnityBuiltins.parseInt(p_data["rewardType"].ToString());
        bool signedIn = bool.Parse(p_data["signIn"].ToString());
        UIImage icon = ((UIImage)m_pageTable.getView("icon." + p_index));
        UIImage signedMark = ((UIImage)m_pageTable.getView("hasSignIn." + p_index));
        UILabel numLabel = ((UILabel)m_pageTable.getView("numLabel." + p_index));
        // Types 1 to 8 pick the icon and which amount to show. Any other value leaves the icon and
        // label as they were.
        switch (rewardType)
        {
            case 1:
                icon.image = COIN_ICON;
                numLabel.text = "x" + coin;
                break;
            case 2:
                icon.image = DIAMOND_ICON;
                numLabel.text = "x" + diamond;
                break;
            case 3:
                icon.image = PLAYER_GRE_ICON;
                numLabel.text = "x" + count;
                break;
            case 4:
                icon.image = PLAYER_RED_ICON;
                numLabel.text = "x" + count;
                break;
            case 5:
                icon.image = PLAYER_PUR_ICON;
                numLabel.text = "x" + count;
                break;
            case 6:
                icon.image = PLAYER_ORG_ICON;
                numLabel.text = "x" + count;
                break;
            case 7:
                icon.image = CONTR_ICON;
                // Only the contribution icon gets explicit dimensions.
                icon.width = 33.6f;
                icon.height = 40.5f;
                numLabel.text = "x" + contribution;
                break;
            case 8:
                icon.image = GIFT_ICON;
                numLabel.text = "x" + giftCount;
                break;
        }
        if (signedIn)
        {
            signedMark.visible = true;
            icon.alpha = 0.5f;
            numLabel.alpha = 0.5f;
            // Each signed cell drawn overwrites this. If cells 0 to 4 are drawn signed in that
            // order, it ends at 4.
            m_lastSignInNum = p_index;
        }
        else
        {
            signedMark.visible = false;
            // Unsigned cells are reset to full opacity, so a redrawn cell does not keep a dimmed
            // look.
            icon.alpha = 1;
            numLabel.alpha = 1;
        }
    }

}
