/*
 * Runs the message screen: wallet counters, a MessageTabs strip and a content panel whose children
 * are replaced on each tab change. A tab click, or a call to stimulateTabClicked, calls wipeOver
 * on the UI layer and removes and disposes the content panel's children. It then clears that tab's
 * new-item flag and moves the game controller to GET_MESSAGE, or to GET_BATTLE_REPORT with
 * battleReportType set in BaseService.apiData. renderMessagePanel and renderBattleReportPanel
 * later fill the emptied panel with a list or a PlacementPanel. The static s_defaultIndex picks
 * the tab shown on construction, and dispose resets it.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MessageScreen : UIEADBarWindow
{
	[NonSerialized]
	public static int MESSAGE_INDEX;

	[NonSerialized]
	public static int DEFENSE_INDEX = 2;

	/// <summary>
	/// Tab highlighted by the constructor. Set it before constructing to open another tab; dispose
	/// puts it back to MESSAGE_INDEX (0).
	/// </summary>
	[NonSerialized]
	public static int s_defaultIndex = MESSAGE_INDEX;

	[NonSerialized]
	public static int BATTLE_TYPE_OFFENSE;

	[NonSerialized]
	public static int BATTLE_TYPE_DEFENSE = 1;

	/// <summary>
	/// Wallet amounts captured at setup. stimulateTabClicked rewinds the counters to these before
	/// ticking them to the current wallet.
	/// </summary>
	private int m_oldDiamond;

	private int m_oldCoin;

	private int m_tabIndex;

	private UILayer m_uiLayer;

	private UIContainer m_tabContainer;

	private UIImage m_contentContainer;

	private MessageTabs m_messageTabs;

	private Array m_noticeIcons;

	public MessageScreen(GameMain p_game)
		: base(p_game)
	{
		m_tabIndex = -1;
		m_noticeIcons = new Array();
		// The layout must be parsed before setupLocal, which looks up views by name. The tabs must
		// exist before setTabCallback attaches handlers.
		parseFile("UIData/MessageScreen");
		name = "messageScreen";
		setupLocal();
		setTabCallback();
	}

	private void setupLocal()
	{
		m_uiLayer = m_game.getUI();
		m_tabContainer = getView("tabContainer") as UIContainer;
		m_contentContainer = getView("contentPanel") as UIImage;
		addCoinsAndDiamonds();
		Wallet wallet = m_game.user.wallet;
		if (null != (object)m_diamonds)
		{
			m_diamonds.value = wallet.diamond;
			m_oldDiamond = wallet.diamond;
		}
		if (null != (object)m_coins)
		{
			m_coins.value = wallet.igc;
			m_oldCoin = wallet.igc;
		}
		m_messageTabs = new MessageTabs(m_game);
		m_tabContainer.addElement(m_messageTabs);
		// Only highlights the tab and records currentIndex; nothing is requested here.
		m_messageTabs.activeTabByIndex(s_defaultIndex);
	}

	private void setTabCallback()
	{
		Array tabs = m_messageTabs.tabs;
		if (tabs != null && tabs.length > 0)
		{
			int length = tabs.length;
			UIButton uIButton = null;
			for (int i = length - 1; i >= 0; i--)
			{
				uIButton = (tabs[i] as UIButton);
				uIButton.addClickCallback(new ButtonCallable(tabClicked));
			}
		}
	}

	public virtual void stimulateTabClicked(int p_index)
	{
		Array tabs = m_messageTabs.tabs;
		UIButton uIButton = null;
		if (tabs != null && tabs.length > p_index)
		{
			// Clearing currentIndex first keeps tabClicked's same-tab guard from returning, so the
			// active tab reloads too. For example, with tab 2 active, stimulateTabClicked(2) still
			// requests defense reports.
			m_messageTabs.resetCurrentIndex();
			uIButton = (tabs[p_index] as UIButton);
			tabClicked(uIButton);
		}
		Wallet wallet = m_game.user.wallet;
		if (null != (object)m_diamonds)
		{
			// Each counter restarts from its setup-time amount and is handed the wallet's present
			// value through tickToValue.
			m_diamonds.value = m_oldDiamond;
			m_diamonds.tickToValue(wallet.diamond);
		}
		if (null != (object)m_coins)
		{
			m_coins.value = m_oldCoin;
			m_coins.tickToValue(wallet.igc);
		}
	}

	private void tabClicked(UIButton p_tab)
	{
		// Clicks are ignored while the UI over layer has any child.
		if (isOverLayerEmpty())
		{
			int tabIndex = getTabIndex(p_tab);
			if (tabIndex == m_messageTabs.currentIndex)
			{
				return;
			}
			m_messageTabs.switchActive(p_tab);
			m_uiLayer.wipeOver();
			emptyContentContainer();
			if (tabIndex == 0)
			{
				m_messageTabs.newMessage.visible = false;
				PromotionUtil.setNewMessage(false);
				m_game.gameController.changeState(GameState.GET_MESSAGE);
			}
			else
			{
				// Cleared first so keys left from an earlier request are not sent with this one.
				// Tab 1 sends BATTLE_TYPE_OFFENSE (0) and any other index sends
				// BATTLE_TYPE_DEFENSE (1).
				BaseService.apiData.Clear();
				if (tabIndex == 1)
				{
					PromotionUtil.setNewOffense(false);
					BaseService.apiData["battleReportType"] = BATTLE_TYPE_OFFENSE;
				}
				else
				{
					m_messageTabs.newDefense.visible = false;
					PromotionUtil.setNewDefense(false);
					BaseService.apiData["battleReportType"] = BATTLE_TYPE_DEFENSE;
				}
				m_game.gameController.changeState(GameState.GET_BATTLE_REPORT);
			}
		}
	}

	/// <summary>
	/// Matches by view name rather than by reference, returning the first match or -1.
	/// </summary>
	private int getTabIndex(UIButton p_tab)
	{
		Array array = m_messageTabs.tabs as Array;
		UIButton uIButton = null;
		for (int i = 0; i < array.length; i++)
		{
			uIButton = (array[i] as UIButton);
			if (p_tab.name == uIButton.name)
			{
				return i;
			}
		}
		return -1;
	}

	private bool isOverLayerEmpty()
	{
		UIContainer uIContainer = m_game.getUI().overLayer as UIContainer;
		return uIContainer.numChildren == 0;
	}

	private void emptyContentContainer()
	{
		if (m_contentContainer.m_children != null && m_contentContainer.m_children.length > 0)
		{
			UIContainer uIContainer = null;
			int length = m_contentContainer.m_children.length;
			// Walks backwards so that removing a child does not shift the ones still to visit.
			// Each removed child is disposed with true.
			for (int i = length - 1; i >= 0; i--)
			{
				uIContainer = (m_contentContainer.getChildAt(i) as UIContainer);
				m_contentContainer.removeElement(uIContainer);
				uIContainer.dispose(true);
				uIContainer = null;
			}
		}
	}

	public virtual void renderMessagePanel(Array p_messages)
	{
		UIContainer uIContainer = null;
		string empty = string.Empty;
		// A null or empty array shows a PlacementPanel with a localized no-messages text instead
		// of a list.
		if (p_messages != null && p_messages.length > 0)
		{
			uIContainer = new MessageListPanel(m_game, p_messages);
		}
		else
		{
			uIContainer = new PlacementPanel(m_game);
			empty = "TXT_NO_MESSAGE_RIGHT_NOW";
			(uIContainer as PlacementPanel).setText(Localization.getString(empty));
		}
		m_contentContainer.addElement(uIContainer);
		uIContainer.refreshPosition();
	}

	public virtual void renderBattleReportPanel(Array p_reports)
	{
		UIContainer uIContainer = null;
		string empty = string.Empty;
		if (p_reports != null && p_reports.length > 0)
		{
			uIContainer = new BattleReportListPanel(m_game, p_reports);
		}
		else
		{
			uIContainer = new PlacementPanel(m_game);
			// pvpGroup 0 shows a not-in-league text; any other group shows a no-record text. Both
			// come with a tip line.
			if (m_game.user.pvpGroup == 0)
			{
				(uIContainer as PlacementPanel).setText(Localization.getString("TXT_NOT_JOIN_LEAGUE"), Localization.getString("TXT_LABEL_PVPDIS3"));
			}
			else
			{
				empty = Localization.getString("TXT_NO_MATCH_RECORD");
				(uIContainer as PlacementPanel).setText(empty, Localization.getString("TXT_LABEL_PVPDIS2"));
			}
		}
		m_contentContainer.addElement(uIContainer);
		uIContainer.refreshPosition();
	}

	public override void dispose()
	{
		base.dispose();
		m_uiLayer = null;
		m_tabContainer = null;
		m_messageTabs = null;
		m_contentContainer = null;
		// Restores the default so the next MessageScreen opens on the message tab unless
		// s_defaultIndex is set again.
		s_defaultIndex = MESSAGE_INDEX;
	}

	public virtual void showContentPanel(bool p_visible)
	{
		if (m_contentContainer != null && m_contentContainer.numChildren > 0)
		{
			// Only the content panel's first child is shown or hidden.
			m_contentContainer.getChildAt(0).visible = p_visible;
		}
	}
}
