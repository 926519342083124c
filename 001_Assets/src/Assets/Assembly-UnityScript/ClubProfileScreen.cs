/*
 * The profile tab of the club window shows the club's logo, name, level, team count, leader,
 * coins, location, popularity and contribution from Game.user.club. It also hosts a ClubChatPanel.
 * Its buttons trigger upgrade, leave or disband, sign-in and interaction; upgrade and disband only
 * act for the president. The owning ClubScreen forwards server results here through the *Finish
 * methods, which pass them straight to the chat panel.
 */
using System.Runtime.CompilerServices;
using System;
using UnityScript.Lang;
using System.Collections;
using MiniJSON;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ClubProfileScreen : UIContainer
{
    /// <summary>
    /// Created in _setupLocal; every forwarded result ends up here.
    /// </summary>
    private ClubChatPanel m_clubChatPanel;
    private Game m_game;
    private UIButton m_levelUpBtn;
    private UIButton m_quitClubBtn;
    private UIButton m_signInBtn;
    private UIButton m_interactionBtn;
    private UILabel m_withdrawlbl;

    public ClubProfileScreen(Game p_game): base(true)
    {
        var self_ = this;
        this.m_game = p_game;
        this.parseFile("UIData/ClubProfileScreen");
        this.name = "clubProfileScreen";
        self_._setupLocal();
        self_._addListener();
        return;
    }

    /// <summary>
    /// The chat panel is attached first, then the widgets are read from the parsed layout and
    /// filled by updateClubInfo.
    /// </summary>
    private void _setupLocal()
    {
        this.m_clubChatPanel = new ClubChatPanel(this.m_game);
        this.addContainer(this.m_clubChatPanel);
        this.m_levelUpBtn = (this.getView("levelUpBtn") as UIButton);
        this.m_quitClubBtn = (this.getView("withdrawBtn") as UIButton);
        this.m_signInBtn = (this.getView("signInBtn") as UIButton);
        this.m_interactionBtn = (this.getView("interactionBtn") as UIButton);
        this.m_withdrawlbl = (this.getView("withdrawlbl") as UILabel);
        this.updateClubInfo();
        // President check by comparing ids. The president's leave label becomes a hard-coded
        // disband text. Anyone else gets the grey image on every state of the upgrade button,
        // matching levelUp returning early for them.
        if (this.m_game.user.userId == this.m_game.user.club.presidentId)
        {
            this.m_withdrawlbl.text = "解散球会";
        }
        else
        {
            this.m_levelUpBtn.normalState = "HUD/V2/Home_btn_gray_normal";
            this.m_levelUpBtn.overState = "HUD/V2/Home_btn_gray_normal";
            this.m_levelUpBtn.downState = "HUD/V2/Home_btn_gray_normal";
        }
        return;
    }

    private void _addListener()
    {
        this.m_levelUpBtn.addClickCallback(new ButtonCallable(levelUp));
        this.m_quitClubBtn.addClickCallback(new ButtonCallable(quitClub));
        this.m_signInBtn.addClickCallback(new ButtonCallable(signIn));
        this.m_interactionBtn.addClickCallback(new ButtonCallable(interaction));
        return;
    }

    /// <summary>
    /// Null content is ignored; otherwise it is attached to this screen and repositioned.
    /// </summary>
    public virtual void addContainer(UIContainer p_content)
    {
        if (!(null == p_content))
        {
            this.addElement(p_content);
            p_content.refreshPosition();
        }
        return;
    }

    /// <summary>
    /// Rebuilds every label from the current club data, so callers run it after changing fields
    /// such as popularity or coin. Each value follows its localized caption inside white rich-text
    /// color tags.
    /// </summary>
    public virtual void updateClubInfo()
    {
        UIImage image = null;
        UILabel lbl_coin = null;
        UILabel lbl_info = null;
        UILabel lbl_level = null;
        UILabel lbl_president = null;
        UILabel lbl_team = null;
        UILabel lbl_public = null;
        UILabel lbl_contr = null;
        var v = this.m_game.user.club;
        var lbl_title = (this.getView("clubName") as UILabel);
        lbl_level = (this.getView("level") as UILabel);
        lbl_team = (this.getView("teamNum") as UILabel);
        lbl_president = (this.getView("presidentName") as UILabel);
        lbl_coin = (this.getView("coinNum") as UILabel);
        lbl_info = (this.getView("location") as UILabel);
        lbl_public = (this.getView("popularity") as UILabel);
        lbl_contr = (this.getView("contribution") as UILabel);
        image = (this.getView("iconImage") as UIImage);
        image.image = "Club/Logo/logo-" + v.logoId;
        lbl_title.text = v.clubName;
        lbl_level.text = "Lv " + v.clubLevel;
        lbl_team.text = Localization.getString("TXT_LABEL_CLUB_TEAM") + "<color= #FFFFFF>" + v.currentTeamNum + "/" + v.maxTeamNum + "</color>";
        lbl_president.text = Localization.getString("TXT_LABEL_LEADER_NAME") + "<color= #FFFFFF>" + v.presidentName + "</color>";
        lbl_coin.text = Localization.getString("TXT_LABEL_CLUB_COIN") + "<color= #FFFFFF>" + v.coin + "</color>";
        // Both full-width and ASCII commas act as separators.
        string[] Id = new string[]{
            "，",
            ","
        };
        // Only the first piece of admName is shown, e.g. "North，East" shows North. Empty pieces
        // are dropped, so admName must hold at least one non-comma character or the [0] index
        // throws.
        lbl_info.text = Localization.getString("TXT_LABEL_CLUB_POS") + "<color= #FFFFFF>" + v.admName.Split(Id, StringSplitOptions.RemoveEmptyEntries)[0] + "</color>";
        lbl_public.text = Localization.getString("TXT_LABEL_CLUB_POP") + "<color= #FFFFFF>" + v.popularity + "</color>";
        lbl_contr.text = Localization.getString("TXT_LABEL_CLUB_CONTR") + "<color= #FFFFFF>" + v.contribution + "</color>";
        return;
    }

    /// <summary>
    /// Does nothing for a non-president or when canUpgrade is false; otherwise it sends
    /// UPGRADE_CLUB with upgrade set to the string false.
    /// </summary>
    private void levelUp(UIButton p_btn)
    {
        if (this.m_game.user.userId != this.m_game.user.club.presidentId)
        {
            return;
        }
        if (this.m_game.user.club.canUpgrade)
        {
            BaseService.apiData.Clear();
            BaseService.apiData["upgrade"] = "false";
            this.m_game.handleMessage(0, GameState.UPGRADE_CLUB);
        }
        return;
    }

    /// <summary>
    /// Both paths use the same confirm popup. The president disbands, sending clubId converted to a
    /// string; any other member leaves via QUIT_CLUB and stages no apiData.
    /// </summary>
    private void quitClub(UIButton p_btn)
    {
        if (this.m_game.user.userId == this.m_game.user.club.presidentId)
        {
            var confirmPopup = (this.m_game.getUI().showScreenOver(8) as ConfirmPopup);
            confirmPopup.setContent(Localization.getString("TXT_CONFIRM_DISBAND_CLUB"));
            confirmPopup.addCallback(new ActionCallable(() =>
            {
                BaseService.apiData.Clear();
                BaseService.apiData["clubId"] = this.m_game.user.club.clubId + string.Empty;
                this.m_game.handleMessage(0, GameState.DISBAND_CLUB);
            }));
        }
        else
        {
            var confirmPopup1 = (this.m_game.getUI().showScreenOver(8) as ConfirmPopup);
            confirmPopup1.setContent(Localization.getString("TXT_CONFIRM_QUIT_CLUB"));
            confirmPopup1.addCallback(new ActionCallable(() => this.m_game.handleMessage(0, GameState.QUIT_CLUB)));
        }
        return;
    }

    /// <summary>
    /// The popup is shifted by s_fixedX divided by s_screenXFactor. It is added to the UI's current
    /// layer rather than to this screen, so ClubScreen emptying its content does not dispose it.
    /// </summary>
    private void signIn(UIButton p_btn)
    {
        var container = new ClubSignInPopUp(this.m_game);
        container.x = container.x + UIElement.s_fixedX / UIElement.s_screenXFactor;
        this.m_game.getUI().currentLayer.addElement(container);
        return;
    }

    /// <summary>
    /// Placed the same way as the sign-in popup.
    /// </summary>
    private void interaction(UIButton p_btn)
    {
        var container = new ClubInteractionPopUp(this.m_game);
        container.x = container.x + UIElement.s_fixedX / UIElement.s_screenXFactor;
        this.m_game.getUI().currentLayer.addElement(container);
        return;
    }

    public virtual void updateClubMember(UnityScript.Lang.Array p_data)
    {
        return;
    }

    /// <summary>
    /// This and the following result handlers only forward to the chat panel.
    /// </summary>
    public virtual void getMessageFinish(System.Collections.ArrayList p_data)
    {
        this.m_clubChatPanel.getMessageFinish(p_data);
        return;
    }

    public virtual void responseFinish(bool p_result)
    {
        this.m_clubChatPanel.responseFinish(p_result);
        return;
    }

    public virtual void responseApplayFinish(bool p_result)
    {
        this.m_clubChatPanel.responseApplayFinish(p_result);
        return;
    }

    public virtual void updateNoticeFinish(bool p_result)
    {
        this.m_clubChatPanel.updateNoticeFinish(p_result);
        return;
    }

    public virtual void getClubGiftFinish(bool p_result)
    {
        this.m_clubChatPanel.getClubGiftFinish(p_result);
        return;
    }
}
