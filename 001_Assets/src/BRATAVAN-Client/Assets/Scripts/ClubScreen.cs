/*
 * A tabbed club window: tab buttons in tabContainer pick one of five panels (profile, members,
 * donation, store, search), built into contentPanel after the previous panel is disposed. Profile,
 * store and search are built at once. Members and donation first send a GameState message and are
 * built only when showClubMember or showClubDonate is called. Later results reach the current
 * panels through the public update and *Finish methods, which expect the matching panel to have
 * been built. The return button steps back from a club detail view to the search list or leaves
 * for the landing screen.
 */
using System.Runtime.CompilerServices;
using System;
using UnityScript.Lang;
using System.Collections;
using MiniJSON;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ClubScreen : UIEADBarWindow
{
    /// <summary>
    /// Starts at -1 so the first tabClicked always renders, since no tab index equals it.
    /// </summary>
    private int m_tabIndex;
    private UILayer m_uiLayer;
    private UIContainer m_tabContainer;
    private UIContainer m_tabActivedBar;
    private UIImage m_contentContainer;
    private UITabWidget m_tabs;
    private ClubStorePanel m_clubStorePanel;
    private PushClubCoinPanel m_pushClubCoinPanel;
    private ClubProfileScreen m_ClubProfile;
    private SearchClubScreen m_searchClubPanel;
    private ClubMemberPanel m_memberPanel;
    /// <summary>
    /// True while the search panel is hidden; back then looks for a club detail view first.
    /// </summary>
    private bool m_isSearchClubHide;

    public ClubScreen(Game p_game): base(p_game)
    {
        var self_ = this;
        this.m_tabIndex = -1;
        this.parseFile("UIData/ClubScreen");
        this.name = "clubScreen";
        self_._setupLocal();
        self_._addListener();
        return;
    }

    private void _setupLocal()
    {
        var self_ = this;
        this.m_uiLayer = this.m_game.getUI();
        this.m_tabContainer = (this.getView("tabContainer") as UIContainer);
        this.m_tabActivedBar = (this.getView("tabActiveBar") as UIContainer);
        this.m_contentContainer = (this.getView("contentPanel") as UIImage);
        self_._setupTabs();
        this.addReturnCallback(new ButtonCallable(back));
        this.addCoinsAndDiamonds();
        this.updateCoinsAndDiamonds();
        return;
    }

    /// <summary>
    /// Sets the counter to the old amount and ticks it to the wallet's current igc, e.g. from 500
    /// to 650 after a gain. Does nothing while m_coins is null.
    /// </summary>
    public virtual void updateCoins(int p_oldCoin)
    {
        var wallet = this.m_game.user.wallet;
        if (!(null == this.m_coins))
        {
            this.m_coins.value = p_oldCoin;
            this.m_coins.tickToValue(wallet.igc);
        }
        return;
    }

    public virtual void updateDiamond(int p_oldDiamond)
    {
        var wallet = this.m_game.user.wallet;
        if (!(null == this.m_diamonds))
        {
            this.m_diamonds.value = p_oldDiamond;
            this.m_diamonds.tickToValue(wallet.diamond);
        }
        return;
    }

    /// <summary>
    /// Every child of tabContainer is treated as a UIButton. The first tab comes from apiData
    /// TAB_INDEX when present, converted from its string form to int; otherwise it is tab 0.
    /// </summary>
    private void _addListener()
    {
        var self_ = this;
        var cnt = this.m_tabContainer.numChildren;
        for (var i = 0; i < cnt; i++)
        {
            var tab = (this.m_tabContainer.getChildAt(i) as UIButton);
            tab.addClickCallback(new ButtonCallable(tabClicked));
        }
        var arg = BaseService.apiData["TAB_INDEX"];
        if (!(null == arg))
        {
            var index = Convert.ToInt32(arg.ToString());
            // Selection goes through tabClicked so the marker and panel update as for a real
            // click.
            self_.tabClicked((this.m_tabContainer.getChildAt(index) as UIButton));
        }
        else
        {
            self_.tabClicked((this.m_tabContainer.getChildAt(0) as UIButton));
        }
        return;
    }

    /// <summary>
    /// Hides every active-tab marker; tabClicked then shows only the chosen one.
    /// </summary>
    private void _setupTabs()
    {
        var num = this.m_tabActivedBar.numChildren;
        for (var i = 0; i < num; i++)
        {
            var ctr = (this.m_tabActivedBar.getChildAt(i) as UIImage);
            ctr.visible = false;
        }
        return;
    }

    /// <summary>
    /// The tab index is the last character of the button name, e.g. tab3 gives 3, so names must end
    /// in a digit and only indices 0 to 9 are possible. Clicking the active tab does nothing.
    /// Otherwise the marker with the same index is shown, if it exists, and the panel is rebuilt.
    /// </summary>
    private void tabClicked(UIButton p_tab)
    {
        var self_ = this;
        var tmp = p_tab.name;
        var i = UnityScript.Lang.UnityBuiltins.parseInt(tmp.Substring(tmp.Length - 1, 1));
        if (i != this.m_tabIndex)
        {
            self_._setupTabs();
            var ctr = (this.m_tabActivedBar.getChildAt(i) as UIImage);
            if (null != ctr)
            {
                ctr.visible = true;
            }
            this.m_tabIndex = i;
            self_.renderPanel(i);
        }
        return;
    }

    /// <summary>
    /// Old content is disposed before the new panel is built; index 4 or any value above 3 renders
    /// search.
    /// </summary>
    private void renderPanel(int p_tabIndex)
    {
        var self_ = this;
        self_.emptyContentContainer();
        var tabIndex = p_tabIndex;
        if (tabIndex == 0)
        {
            self_.renderClubProfile();
        }
        else if (tabIndex == 1)
        {
            self_.renderClubMember();
        }
        else if (tabIndex == 2)
        {
            self_.renderContribution();
        }
        else if (tabIndex == 3)
        {
            self_.renderClubStore();
        }
        else
        {
            self_.renderSearchClub();
        }
        return;
    }

    /// <summary>
    /// Null is ignored; content goes inside contentPanel, which is emptied on each tab change.
    /// </summary>
    public virtual void addContainer(UIContainer p_content)
    {
        if (!(null == p_content))
        {
            this.m_contentContainer.addElement(p_content);
            p_content.refreshPosition();
        }
        return;
    }

    private void renderClubProfile()
    {
        var container = new ClubProfileScreen(this.m_game);
        this.m_ClubProfile = container;
        this.addContainer(container);
        return;
    }

    /// <summary>
    /// Only requests the member list; the panel is built when showClubMember is called later.
    /// </summary>
    private void renderClubMember()
    {
        this.m_game.handleMessage(0, GameState.GET_CLUB_MEMBER);
        return;
    }

    public virtual void showClubMember()
    {
        var container = new ClubMemberPanel(this.m_game);
        this.m_memberPanel = container;
        this.addContainer(container);
        return;
    }

    /// <summary>
    /// Needs the profile tab to have been rendered, since m_ClubProfile is null before that.
    /// </summary>
    public virtual void updateClubInfo()
    {
        this.m_ClubProfile.updateClubInfo();
        return;
    }

    public virtual void getMessageFinish(System.Collections.ArrayList p_data)
    {
        this.m_ClubProfile.getMessageFinish(p_data);
        return;
    }

    public virtual void responseApplayFinish(bool p_result)
    {
        this.m_ClubProfile.responseApplayFinish(p_result);
        return;
    }

    /// <summary>
    /// Popularity is raised locally by one before the labels are refreshed, so the profile shows
    /// the new value at once.
    /// </summary>
    public virtual void responseFinish(bool p_result)
    {
        this.m_game.user.club.popularity++;
        this.updateClubInfo();
        this.m_ClubProfile.responseFinish(p_result);
        return;
    }

    public virtual void getClubGiftFinish(bool p_result)
    {
        this.m_ClubProfile.updateClubInfo();
        this.m_ClubProfile.getClubGiftFinish(p_result);
        return;
    }

    public virtual void updateClubMember(UnityScript.Lang.Array p_data)
    {
        this.m_memberPanel.refresh(p_data);
        return;
    }

    /// <summary>
    /// Only requests donation data; showClubDonate builds the panel from the returned table.
    /// </summary>
    private void renderContribution()
    {
        this.m_game.handleMessage(0, GameState.CLUB_DONATE);
        return;
    }

    /// <summary>
    /// The panel is filled with show before it is attached.
    /// </summary>
    public virtual void showClubDonate(System.Collections.Hashtable p_donate)
    {
        var container = new PushClubCoinPanel(this.m_game);
        this.m_pushClubCoinPanel = container;
        this.m_pushClubCoinPanel.show(p_donate);
        this.addContainer(container);
        return;
    }

    public virtual void updateRemainDonateTimes()
    {
        this.m_pushClubCoinPanel.updateRemainDonateTimes();
        return;
    }

    private void renderClubStore()
    {
        var container = new ClubStorePanel(this.m_game);
        this.m_clubStorePanel = container;
        this.addContainer(container);
        return;
    }

    private void renderSearchClub()
    {
        var container = new SearchClubScreen(this.m_game);
        this.m_searchClubPanel = container;
        this.addContainer(container);
        return;
    }

    /// <summary>
    /// Fills the search panel with results and then shows it; ignored when search was never
    /// rendered.
    /// </summary>
    public virtual void showSearchResult(UnityScript.Lang.Array p_data)
    {
        if (null != this.m_searchClubPanel)
        {
            this.m_searchClubPanel.show(p_data);
            this.m_searchClubPanel.show();
        }
        return;
    }

    public virtual void hideSearchScreen()
    {
        if (null != this.m_searchClubPanel)
        {
            this.m_searchClubPanel.hidden();
            this.m_isSearchClubHide = true;
        }
        return;
    }

    /// <summary>
    /// With search hidden and a clubDetailScreen child present, that view is disposed and search
    /// shown again, which clears the flag. With the flag set but no detail view, the flag is reset
    /// and the window leaves. Otherwise it leaves at once.
    /// </summary>
    private void back(UIButton p_btn)
    {
        var self_ = this;
        if (this.m_isSearchClubHide)
        {
            var componentScreen = this.m_contentContainer.getChildBy("clubDetailScreen");
            if (!(null == componentScreen))
            {
                componentScreen.dispose();
                self_.showSearchScreen();
            }
            else
            {
                this.m_isSearchClubHide = false;
                self_.toLanding();
            }
        }
        else
        {
            self_.toLanding();
        }
        return;
    }

    public virtual void showSearchScreen()
    {
        if (null != this.m_searchClubPanel)
        {
            this.m_searchClubPanel.show();
            this.m_isSearchClubHide = false;
        }
        return;
    }

    /// <summary>
    /// Disposes the first child until none remain, so the loop ends only if dispose(true) detaches
    /// the child from contentPanel. The null check covers calls after dispose cleared the
    /// reference.
    /// </summary>
    private void emptyContentContainer()
    {
        while (this.m_contentContainer != null && this.m_contentContainer.numChildren > 0)
        {
            this.m_contentContainer.getChildAt(0).dispose(true);
        }
        return;
    }

    public override void dispose()
    {
        base.dispose();
        this.m_uiLayer = null;
        this.m_contentContainer = null;
        return;
    }

    public virtual void updateNoticeFinish(bool p_result)
    {
        this.m_ClubProfile.updateNoticeFinish(p_result);
        return;
    }

    /// <summary>
    /// Null until the store tab has been rendered.
    /// </summary>
    public virtual ClubStorePanel clubStorePanel {
        get
        {
            return this.m_clubStorePanel;
        }
    }
}
