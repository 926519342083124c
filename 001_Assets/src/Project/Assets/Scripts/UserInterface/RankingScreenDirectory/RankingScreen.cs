/*
 * Runs the ranking window: a tab widget above a content panel that holds one panel at a time. A
 * tab click clears the content. The group and top-team tabs then ask the game controller to change
 * state, and their content arrives later through the public renderMyGroupTeam and renderTopTeam.
 * The season-ranking and top-player tabs build their panels directly and simulate a click on the
 * panel's first inner tab. The two properties expose the most recently built nested panels.
 */
using UnityScript.Lang;

[System.Serializable]
public class RankingScreen : UIWindowWithBar
{
	public virtual TopPlayerListPanel topPlayerListPanel
	{
		get
		{
			return m_topPlayerListPanel;
		}
	}
	
	public virtual SeasonRankingListPanel seasonRankingListPanel
	{
		get
		{
			return m_seasonRankingListPanel;
		}
	}
	
	private int m_tabIndex = -1;
	private UILayer m_uiLayer;
	private UIContainer m_tabContainer;
	private UIImage m_contentContainer;
	private UITabWidget m_tabs;
	
	private TopPlayerListPanel m_topPlayerListPanel;
	private SeasonRankingListPanel m_seasonRankingListPanel;

	public RankingScreen(Game p_game) : base(p_game)
	{
		parseFile("UIData/RankingScreen");
		name = "rankingScreen";
		// setupLocal must run first, because setupTabs adds the widget to m_tabContainer.
		setupLocal();
		setupTabs();
	}
	
	private void setupLocal()
	{
		showPolish = false;
		m_uiLayer = m_game.getUI();
		m_tabContainer = getView("tabContainer") as UIContainer;
		m_contentContainer = getView("contentPanel") as UIImage;
		var bar = getView("barContainer") as UIContainer;
		if(bar != null){
		}
	}
	
	private void toStrategy(UIButton p_button)
	{
		m_game.handleMessage(0, GameState.GOTO_STRATEGY);
	}
	
	private void setupTabs()
	{
		var name = "rankingTabs";
		var tabUIData = "UIData/RankingTabs";
		System.Action<UIButton> callBack = tabClicked;
		m_tabs = new UITabWidget(m_game, name, tabUIData, new ButtonCallable(callBack));
		m_tabs.activeFirstTab();
		m_tabContainer.addElement(m_tabs);
	}
	
	private void tabClicked(UIButton p_tab)
	{
		// Tab clicks are ignored while the UI over layer has any children.
		if(!isOverLayerEmpty()) {
			return;
		}
		var index = m_tabs.getTabIndex(p_tab);
		// Re-clicking the active tab, or clicking index 4, does nothing, so the default branch
		// only runs for indexes above 4.
		if(index == m_tabs.currentIndex || index == 4){ return;}
		m_tabs.switchActive(p_tab);
		m_uiLayer.wipeOver();
		emptyContentContainer();
		switch(index)
		{
			case 0:
			// No panel is added here; content for this tab comes later through renderMyGroupTeam.
			m_game.gameController.changeState(GameState.GET_MY_GROUP);
			break;
			case 1:
			renderSeasonRanking();
			break;
			case 2:
			m_game.gameController.changeState(GameState.GET_TOP_TEAM);
			break;
			case 3:
			renderTopPlayer();
			break;
			default:
			renderPlacement();
			break;
		}
	}
	
	private bool isOverLayerEmpty()
	{
		var overLayer = m_game.getUI().overLayer as UIContainer;
		return overLayer.numChildren == 0;
	}
	
	private void emptyContentContainer()
	{
		// Always disposes child 0, so the loop ends only because dispose(true) takes the child out
		// of the container.
		while (m_contentContainer != null && m_contentContainer.numChildren > 0)
		{
			var child = m_contentContainer.getChildAt(0);
			child.dispose(true);
		}
	}
	
	public virtual void renderMyGroupTeam()
	{
		var result = m_game.user.myGroup;
		UIContainer panel = null;
		// A missing group, or a pvpGroup of 0, shows a "not joined" message panel instead of the
		// group panel.
		if(result == null || result.pvpGroup == 0){
			panel = new PlacementPanel(m_game); 
			var msg = panel as PlacementPanel;
			msg.setText(Localization.getString("TXT_NOT_JOIN_LEAGUE"), Localization.getString("TXT_LABEL_PVPDIS3"));
		} else {
			panel = MyGroupPanel.formatPanelWithResponse(m_game, result);
		}
		m_contentContainer.addElement(panel);
		panel.refreshPosition();
	}
	
	public virtual void renderTopTeam(Array p_datas)
	{
		var panel = TopTeamListPanel.formatPanelWithResponse(m_game, p_datas);
		m_contentContainer.addElement(panel);
		panel.refreshPosition();
	}
	
	private void renderTopPlayer()
	{
		// A new panel is built on each visit and kept for the property. The simulated click on its
		// first tab happens after the panel is added and positioned.
		m_topPlayerListPanel = new TopPlayerListPanel(m_game);
		m_contentContainer.addElement(m_topPlayerListPanel);
		m_topPlayerListPanel.refreshPosition();
		m_topPlayerListPanel.tabs.stimulateTabClicked(0);
	}
	
	private void renderSeasonRanking()
	{
		m_seasonRankingListPanel = new SeasonRankingListPanel(m_game);
		m_contentContainer.addElement(m_seasonRankingListPanel);
		m_seasonRankingListPanel.refreshPosition();
		m_seasonRankingListPanel.tabs.stimulateTabClicked(0);
	}
	
	private void renderPlacement()
	{
		UIContainer panel = new PlacementPanel(m_game);
		var placement = panel as PlacementPanel;
		// The fallback for tab indexes above 4, showing a placeholder message.
		placement.setText(Localization.getString("TXT_LABEL_KEEP_EXPECT"));
		m_contentContainer.addElement(panel);
		panel.refreshPosition();
	}
	
	/// <summary>
	/// Drops references after the base dispose; m_game is not cleared here.
	/// </summary>
	public override void dispose()
	{
		base.dispose();
		m_uiLayer = null;
		m_tabContainer = null;
		m_tabs = null;
		m_contentContainer = null;
	}
}
