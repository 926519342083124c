/*
 * Builds a tabbed screen. The constructor loads the layout, wires a strategy/ranking button bar
 * into the bar container, then creates the tab widget and fires the default tab so its panel
 * appears at once. Each tab click goes through tabClicked. If no overlay is open and the tab is
 * not already current, it clears the content panel and fills it with a fresh panel chosen by tab
 * index. setupLocal must run before setupTabs, because the simulated click writes into
 * m_contentContainer. The static s_defaultIndex picks the starting tab and is set back to
 * ACCOUNT_INFO_INDEX on dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class StrategyScreen : UIWindowWithBar
{
	[NonSerialized]
	public static int RECOMMEND_INDEX;

	[NonSerialized]
	public static int ACCOUNT_INFO_INDEX;

	private bool m_noticeVisible;

	private int m_tabIndex;

	private UILayer m_uiLayer;

	private UIContainer m_tabContainer;

	private UIImage m_contentContainer;

	private UITabWidget m_tabs;

	private UIImage m_noticeBG;

	public StrategyScreen(Game p_game)
		: base(p_game)
	{
		m_tabIndex = -1;
		parseFile("UIData/StrategyScreen");
		name = "strategyScreen";
		setupLocal();
		setupTabs();
	}

	/// <summary>
	/// Static, so a caller can set it before constructing the screen to open on another tab;
	/// dispose restores it.
	/// </summary>
	[NonSerialized]
	public static int s_defaultIndex = ACCOUNT_INFO_INDEX;

	private void setupLocal()
	{
		m_uiLayer = m_game.getUI();
		m_tabContainer = getView("tabContainer") as UIContainer;
		m_contentContainer = getView("contentPanel") as UIImage;
		m_noticeBG = getView("noticeBG") as UIImage;
		// The notice background starts fully transparent.
		m_noticeBG.alpha = (float)0;
		UIContainer uIContainer = getView("barContainer") as UIContainer;
		// Without a bar container the button bar is skipped entirely; the constructor still sets
		// up the tabs afterwards.
		if (RuntimeServices.EqualityOperator(null, uIContainer))
		{
			return;
		}
		Hashtable p_hash = UIContainer.loadFile("UIData/StrategyAndRankingButton");
		UIContainer buttonBar = UIContainer.createUI(p_hash, true);
		// Walks the children of the freshly built bar; UnityRuntimeServices.Update writes the
		// current element back to the enumerated collection after each change, as
		// UnityScript-style iteration does.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(buttonBar.children);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is UIContainer))
			{
				current = RuntimeServices.Coerce(current, typeof(UIContainer));
			}
			UIContainer barButton = (UIContainer)current;
			string text = barButton.name;
			UnityRuntimeServices.Update(enumerator, barButton);
			switch (text)
			{
				// The strategy button uses its plain image for the normal and over states and the
				// hover image only when pressed; it gets no click callback.
				case "strategy":
					{
						(barButton as UIButton).refreshPosition();
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).normalState = "Strategy/btn_gonglue";
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).overState = "Strategy/btn_gonglue";
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).downState = "Strategy/btn_gonglue_hover";
						UnityRuntimeServices.Update(enumerator, barButton);
						break;
					}
				// The ranking button shows its hover image in the normal state and is the only bar
				// button wired to a click, which goes to toRank.
				case "ranking":
					{
						(barButton as UIButton).refreshPosition();
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).normalState = "Ranking/btn_paihang_hover";
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).overState = "Ranking/btn_paihang";
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).downState = "Ranking/btn_paihang";
						UnityRuntimeServices.Update(enumerator, barButton);
						(barButton as UIButton).addClickCallback((ICallable)new ButtonCallback(toRank));
						UnityRuntimeServices.Update(enumerator, barButton);
						break;
					}
			}
		}
		uIContainer.addElement(buttonBar);
	}

	private void toRank(UIButton p_button)
	{
		m_game.handleMessage(0, GameState.GOTO_RANKING_V2);
	}

	private void setupTabs()
	{
		string p_name = "strategyTabs";
		string p_path = "UIData/StrategyTabs";
		ICallable p_callback = new TabClickCallback(tabClicked);
		m_tabs = new UITabWidget(m_game, p_name, p_path, p_callback);
		// Runs before the widget is added to its container, so the default panel is built during
		// construction; stimulateTabClicked resets the current index first, so the same-tab check
		// in tabClicked lets it through.
		m_tabs.stimulateTabClicked(s_defaultIndex);
		m_tabContainer.addElement(m_tabs);
		// Tab 2 gets a 28 by 35 lock icon at (56, 12) inside the tab, only on the "lianyun"
		// channel; tabClicked ignores clicks on that same tab for that channel.
		UIContainer tabByIndex = m_tabs.getTabByIndex(2);
		if (!RuntimeServices.EqualityOperator(tabByIndex, null) && Environment.getChannelType() == "lianyun")
		{
			UIImage uIImage = new UIImage();
			uIImage.x = (float)56;
			uIImage.y = (float)12;
			uIImage.width = (float)28;
			uIImage.height = (float)35;
			uIImage.image = "Card/Equipment/lock";
			tabByIndex.addElement(uIImage);
			((UIContainer)this).refreshPosition();
		}
	}

	private object tabClicked(UIButton p_tab)
	{
		// Clicks are ignored while anything is on the overlay layer, and this includes the
		// simulated first click from the constructor.
		if (isOverLayerEmpty())
		{
			int num = m_tabs.getTabIndex(p_tab);
			if (num == 2 && Environment.getChannelType() == "lianyun")
			{
				return null;
			}
			UIContainer uIContainer = null;
			// Per-tab enable flags; all six are 1, so every index from 0 to 5 passes the check
			// below.
			UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)new int[6]
			{
				1,
				1,
				1,
				1,
				1,
				1
			};
			// Re-clicking the current tab does nothing, so its panel is not rebuilt. For a first
			// click on tab 3 with the current index at -1: 3 != -1 and the flag is 1. Tab 3 is
			// highlighted, overlays are wiped, old content is disposed and an AccountInfoPanel is
			// added.
			if (num != m_tabs.currentIndex && RuntimeServices.EqualityOperator(array[num], (object)1))
			{
				m_tabs.switchActive(p_tab);
				m_uiLayer.wipeOver();
				emptyContentContainer();
				switch (num)
				{
					case 0:
						uIContainer = renderRecommend();
						break;
					case 1:
						uIContainer = renderNoticeInfo();
						break;
					case 2:
						uIContainer = renderStrategy();
						break;
					case 3:
						uIContainer = renderAccountInfo();
						break;
					case 4:
						uIContainer = renderAboutUs();
						break;
					case 5:
						uIContainer = renderSystemSetting();
						break;
					default:
						uIContainer = renderPlacement();
						break;
				}
				if (!RuntimeServices.EqualityOperator(null, uIContainer))
				{
					m_contentContainer.addElement(uIContainer);
					uIContainer.refreshPosition();
				}
			}
		}
		return null;
	}

	private UIContainer renderRecommend()
	{
		UIContainer uIContainer = new RecommendPanel(m_game);
		// Besides creating the panel, asks the game to fetch recommend data.
		m_game.handleMessage(0, GameState.GET_RECOMMEND);
		return uIContainer;
	}

	private UIContainer renderNoticeInfo()
	{
		UIContainer result = new NoticePanel(m_game);
		return result;
	}

	private UIContainer renderStrategy()
	{
		UIContainer result = new StrategyPanel(m_game);
		return result;
	}

	private UIContainer renderAccountInfo()
	{
		UIContainer result = new AccountInfoPanel(m_game);
		return result;
	}

	private UIContainer renderAboutUs()
	{
		UIContainer result = new AboutUsPanel(m_game);
		return result;
	}

	private UIContainer renderSystemSetting()
	{
		UIContainer result = new SystemSettingPanel(m_game);
		return result;
	}

	private UIContainer renderPlacement()
	{
		UIContainer result = new PlacementPanel(m_game);
		PlacementPanel placementPanel = (object)result as PlacementPanel;
		// The placement panel is the fallback for any tab index without a case above, shown with a
		// localized text.
		placementPanel.setText(Localization.getString("TXT_LABEL_KEEP_EXPECT"));
		return result;
	}

	private bool isOverLayerEmpty()
	{
		return ((m_game.getUI().overLayer as UIContainer).numChildren == 0) ? true : false;
	}

	private void emptyContentContainer()
	{
		// Always disposes child 0, so the loop only ends once disposal removes that child from the
		// container.
		while (m_contentContainer != null && m_contentContainer.numChildren > 0)
		{
			m_contentContainer.getChildAt(0).dispose(true);
		}
	}

	public override void dispose()
	{
		base.dispose();
		m_uiLayer = (UILayer)null;
		m_tabContainer = (UIContainer)null;
		m_tabs = (UITabWidget)null;
		m_contentContainer = (UIImage)null;
		// Resets the shared start tab so the next StrategyScreen opens on ACCOUNT_INFO_INDEX
		// again.
		s_defaultIndex = ACCOUNT_INFO_INDEX;
	}
}
