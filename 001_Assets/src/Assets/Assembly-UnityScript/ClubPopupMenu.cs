/*
 * A per-member action menu for a club roster: view the member's team, grant or revoke the director
 * and main roles, or expel the member. The caller sets the target with toUserId and picks grant or
 * cancel handlers for the middle two buttons with changeButton. It gates buttons with setEnable or
 * checkAuthority and places the menu with setPos. Every action clears the shared
 * BaseService.apiData, stores the target id and, for member settings, a settingType code, then
 * calls Game.handleMessage with a GameState. The menu then hides itself and moves to x 1000.
 */
using System.Runtime.CompilerServices;
using System;
using UnityScript.Lang;
using MiniJSON;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ClubPopupMenu : UIContainer
{
    private Game m_game;
    private UIButton m_btn1;
    private UIButton m_btn2;
    private UIButton m_btn3;
    private UIButton m_btn4;
    private UILabel m_lab2;
    private UILabel m_lab3;
    private UIButton m_selected;
    /// <summary>
    /// Target member id, set through the toUserId property and sent with every action as userId or
    /// toUserId.
    /// </summary>
    private long m_toUserId;
    private int TYPE_DETAIL;
    /// <summary>
    /// settingType codes assigned in the constructor: be director 1, cancel director 2, be main 3,
    /// cancel main 4, fire 5.
    /// </summary>
    private int TYPE_BE_DIRECTOR;
    private int TYPE_CANCEL_DIRECTOR;
    private int TYPE_BE_MAIN;
    private int TYPE_CANCEL_MAIN;
    private int TYPE_FIRE;

    /// <summary>
    /// The layout is parsed before _setupLocal because the buttons and labels are fetched from it
    /// by view name, and _addListener then needs those buttons to be non-null.
    /// </summary>
    public ClubPopupMenu(Game p_game): base(true)
    {
        var self_ = this;
        TYPE_BE_DIRECTOR = 1;
        TYPE_CANCEL_DIRECTOR = 2;
        TYPE_BE_MAIN = 3;
        TYPE_CANCEL_MAIN = 4;
        TYPE_FIRE = 5;
        this.m_game = p_game;
        this.parseFile("UIData/ClubPopupMenu");
        this.name = "clubPopupMenu";
        self_._setupLocal();
        self_._addListener();
        return;
    }

    private void _setupLocal()
    {
        this.m_btn1 = (this.getView("button_1") as UIButton);
        this.m_btn2 = (this.getView("button_2") as UIButton);
        this.m_btn3 = (this.getView("button_3") as UIButton);
        this.m_btn4 = (this.getView("button_4") as UIButton);
        this.m_lab2 = (this.getView("btnlbl_2") as UILabel);
        this.m_lab3 = (this.getView("btnlbl_3") as UILabel);
        return;
    }

    /// <summary>
    /// Places the menu one menu-width to the right of the given x, e.g. p_x 200 with width 150
    /// gives x 350, while y goes to realY; refreshPosition applies the change. Returns itself for
    /// chaining.
    /// </summary>
    public virtual UIContainer setPos(int p_x, int p_y)
    {
        this.x = (p_x + this.width);
        base.realY = p_y;
        this.refreshPosition();
        return this;
    }

    public virtual void setSelected(UIButton p_selected)
    {
        this.m_selected = p_selected;
        return;
    }

    /// <summary>
    /// Default wiring: button 2 grants director and button 3 grants main; changeButton can swap
    /// these for the cancel handlers.
    /// </summary>
    private void _addListener()
    {
        this.m_btn1.addClickCallback(new ButtonCallable(teamDetail));
        this.m_btn2.addClickCallback(new ButtonCallable(setDirector));
        this.m_btn3.addClickCallback(new ButtonCallable(setMain));
        this.m_btn4.addClickCallback(new ButtonCallable(fire));
        return;
    }

    /// <summary>
    /// Unlike the member-setting actions, this sends the id under userId and asks for
    /// GET_USER_TEAM_INFO. Clearing apiData first keeps keys left by an earlier request from being
    /// sent along.
    /// </summary>
    private void teamDetail(UIButton btn)
    {
        BaseService.apiData.Clear();
        BaseService.apiData["userId"] = this.m_toUserId;
        this.m_game.handleMessage(0, GameState.GET_USER_TEAM_INFO);
        this.visible = false;
        this.x = 1000;
        return;
    }

    private void setDirector(UIButton btn)
    {
        BaseService.apiData.Clear();
        BaseService.apiData["toUserId"] = this.m_toUserId;
        BaseService.apiData["settingType"] = this.TYPE_BE_DIRECTOR;
        this.m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
        this.visible = false;
        this.x = 1000;
        return;
    }

    /// <summary>
    /// Reached only when changeButton mode 2 or 3 wires it to button 2.
    /// </summary>
    private void cancelDirector(UIButton btn)
    {
        BaseService.apiData.Clear();
        BaseService.apiData["toUserId"] = this.m_toUserId;
        BaseService.apiData["settingType"] = this.TYPE_CANCEL_DIRECTOR;
        this.m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
        this.visible = false;
        this.x = 1000;
        return;
    }

    private void setMain(UIButton btn)
    {
        BaseService.apiData.Clear();
        BaseService.apiData["toUserId"] = this.m_toUserId;
        BaseService.apiData["settingType"] = this.TYPE_BE_MAIN;
        this.m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
        this.visible = false;
        this.x = 1000;
        return;
    }

    /// <summary>
    /// Reached only when changeButton mode 1 or 3 wires it to button 3.
    /// </summary>
    private void cancelMain(UIButton btn)
    {
        BaseService.apiData.Clear();
        BaseService.apiData["toUserId"] = this.m_toUserId;
        BaseService.apiData["settingType"] = this.TYPE_CANCEL_MAIN;
        this.m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
        this.visible = false;
        this.x = 1000;
        return;
    }

    /// <summary>
    /// Asks for confirmation first; nothing is sent and the menu stays open unless the confirm
    /// callback runs.
    /// </summary>
    private void fire(UIButton btn)
    {
        var confirmPopup = (this.m_game.getUI().showScreenOver(8) as ConfirmPopup);
        confirmPopup.setContent(Localization.getString("TXT_CONFIRM_FIRE_TEAM"));
        confirmPopup.addCallback(new ActionCallable(() =>
        {
            BaseService.apiData.Clear();
            BaseService.apiData["toUserId"] = this.m_toUserId;
            BaseService.apiData["settingType"] = this.TYPE_FIRE;
            // The club's local team count is lowered at confirm time, ahead of the request, not
            // from any response.
            this.m_game.user.club.currentTeamNum--;
            this.m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
            this.visible = false;
            this.x = 1000;
        }));
        return;
    }

    /// <summary>
    /// Mode works as two bits: bit 0 makes button 3 cancel main, and bit 1 makes button 2 cancel
    /// director. For example, mode 2 gives cancel director plus be main. Values outside 0 to 3
    /// leave the buttons and labels as they were.
    /// </summary>
    public virtual void changeButton(int p_mode)
    {
        int mode = p_mode;
        if (mode == 0)
        {
            // Old callbacks are wiped first so a click runs only the newly chosen handler.
            this.m_btn2.wipeCallbacks();
            this.m_btn3.wipeCallbacks();
            this.m_btn2.addClickCallback(new ButtonCallable(setDirector));
            this.m_btn3.addClickCallback(new ButtonCallable(setMain));
            this.m_lab2.text = Localization.getString("TXT_LABEL_BE_MANG");
            this.m_lab3.text = Localization.getString("TXT_LABEL_BE_MAIN");
        }
        else if (mode == 1)
        {
            this.m_btn2.wipeCallbacks();
            this.m_btn3.wipeCallbacks();
            this.m_btn2.addClickCallback(new ButtonCallable(setDirector));
            this.m_btn3.addClickCallback(new ButtonCallable(cancelMain));
            this.m_lab2.text = Localization.getString("TXT_LABEL_BE_MANG");
            this.m_lab3.text = Localization.getString("TXT_LABEL_CANCEL_MAIN");
        }
        else if (mode == 2)
        {
            this.m_btn2.wipeCallbacks();
            this.m_btn3.wipeCallbacks();
            this.m_btn2.addClickCallback(new ButtonCallable(cancelDirector));
            this.m_btn3.addClickCallback(new ButtonCallable(setMain));
            this.m_lab2.text = Localization.getString("TXT_LABEL_CANCEL_MANG");
            this.m_lab3.text = Localization.getString("TXT_LABEL_BE_MAIN");
        }
        else if (mode == 3)
        {
            this.m_btn2.wipeCallbacks();
            this.m_btn3.wipeCallbacks();
            this.m_btn2.addClickCallback(new ButtonCallable(cancelDirector));
            this.m_btn3.addClickCallback(new ButtonCallable(cancelMain));
            this.m_lab2.text = Localization.getString("TXT_LABEL_CANCEL_MANG");
            this.m_lab3.text = Localization.getString("TXT_LABEL_CANCEL_MAIN");
        }
        return;
    }

    /// <summary>
    /// Gates buttons 2 to 4 by the viewer's role p_role and the target's role p_memberRole; button
    /// 1 is never touched. Role 1 enables all three, then disables director and fire when the
    /// target's role is also 1. Roles 2 and 3 disable all three, and any other role leaves them as
    /// they were.
    /// </summary>
    public virtual void setEnable(int p_role, int p_memberRole, int p_memberId)
    {
        int role = p_role;
        if (role == 1)
        {
            this.m_btn2.enabled = true;
            this.m_btn3.enabled = true;
            this.m_btn4.enabled = true;
            if (p_memberRole == 1)
            {
                this.m_btn2.enabled = false;
                this.m_btn4.enabled = false;
            }
        }
        else if (role == 2)
        {
            this.m_btn2.enabled = false;
            this.m_btn3.enabled = false;
            this.m_btn4.enabled = false;
        }
        else if (role == 3)
        {
            this.m_btn2.enabled = false;
            this.m_btn3.enabled = false;
            this.m_btn4.enabled = false;
        }
        // Applied after the role branches so expelling oneself stays disabled whatever the role.
        // For example, role 1 viewing its own entry with a target role other than 1 keeps buttons
        // 2 and 3 but not 4.
        if (this.m_game.user.userId == p_memberId)
        {
            this.m_btn4.enabled = false;
        }
        return;
    }

    /// <summary>
    /// Same gating by the viewer's role alone, except that role 2 keeps button 3 enabled. The
    /// target's role and whether the target is the viewer are not checked, and other roles leave
    /// the buttons unchanged.
    /// </summary>
    public virtual void checkAuthority(int p_userRole)
    {
        int userRole = p_userRole;
        if (userRole == 1)
        {
            this.m_btn2.enabled = true;
            this.m_btn3.enabled = true;
            this.m_btn4.enabled = true;
        }
        else if (userRole == 2)
        {
            this.m_btn2.enabled = false;
            this.m_btn3.enabled = true;
            this.m_btn4.enabled = false;
        }
        else if (userRole == 3)
        {
            this.m_btn2.enabled = false;
            this.m_btn3.enabled = false;
            this.m_btn4.enabled = false;
        }
        return;
    }

    /// <summary>
    /// Write-only; the boxed value is unboxed to long through the Boo runtime, so it expects a
    /// boxed number.
    /// </summary>
    public virtual object toUserId {set
    {
        this.m_toUserId = RuntimeServices.UnboxInt64(value);
    }
    }
}
