/*
 * Player statistic leaderboard: attribute tabs above a content area. A tab click maps the tab
 * index to a PlayerAttrConst type and stores it in m_paramType. It also writes that type as
 * "attrType" into the shared BaseService.apiData and switches the game state to
 * GET_PLAYER_ATTR_LIST. renderListPanel later shows the resulting array in a PlayerAttrListPanel,
 * using the same stored type, or a "no data" message.
 */
using UnityScript.Lang;

[System.Serializable]
public class TopPlayerListPanel : UIContainer
{
	private Game m_game;
	private int m_tabIndex = -1;
	private UILayer m_uiLayer;
	private UIContainer m_tabContainer;
	private UIImage m_contentContainer;
	private UITabWidget m_tabs;
	
	/// <summary>
	/// Holds -1 until a tab is clicked. renderListPanel passes it on, so it has to match the
	/// request that produced the data.
	/// </summary>
	private int m_paramType = -1;
	
	public virtual UITabWidget tabs
	{
		get
		{
			return m_tabs;
		}
	}
	
	public TopPlayerListPanel(Game p_game) : base(true)
	{
		m_game = p_game;
		parseFile("UIData/TopPlayerListPanel");
		name = "topPlayerListPanel";
		setupLocal();
		setupTabs();
	}
	
	private void setupLocal()
	{
		m_uiLayer = m_game.getUI();
		m_tabContainer = getView("attrTabContainer") as UIContainer;
		m_contentContainer = getView("attrContentContainer") as UIImage;
	}
	
	private void setupTabs()
	{
		var name = "playerAttrTabs";
		var tabUIData = "UIData/PlayerAttrTabs";
		System.Action<UIButton> callBack = tabClicked;
		m_tabs = new UITabWidget(m_game, name, tabUIData, new ButtonCallable(callBack));
		m_tabContainer.addElement(m_tabs);
	}
	
	private void tabClicked(UIButton p_tab)
	{
		var index = m_tabs.getTabIndex(p_tab);
		// Re-clicking the active tab sends no new request.
		if(index == m_tabs.currentIndex){ return;}
		m_tabs.switchActive(p_tab);
		m_uiLayer.wipeOver();
		emptyContentContainer();
		// Indexes outside 0 to 6 keep the previous type and still send a request.
		switch(index)
		{
			case 0:
			m_paramType = PlayerAttrConst.RANKING_POINTS;
			break;
			case 1:
			m_paramType = PlayerAttrConst.RANKING_REBOUNDS;
			break;
			case 2:
			m_paramType = PlayerAttrConst.RANKING_ASSISTS;
			break;
			case 3:
			m_paramType = PlayerAttrConst.RANKING_STEALS;
			break;
			case 4:
			m_paramType = PlayerAttrConst.RANKING_BLOCKS;
			break;
			case 5:
			m_paramType = PlayerAttrConst.RANKING_SHOOT3P;
			break;
			case 6:
			m_paramType = PlayerAttrConst.RANKING_RATING;
			break;
		}
		// Cleared first so that keys left by earlier requests are not sent along.
		BaseService.apiData.Clear();
		BaseService.apiData["attrType"] = m_paramType;
		m_game.gameController.changeState(GameState.GET_PLAYER_ATTR_LIST);
	}

	public virtual void renderListPanel(Array p_datas)
	{
		UIContainer panel = null;
		// A null or empty array shows a "no data" message instead of a list.
		if(p_datas != null && p_datas.length > 0){
			panel = new PlayerAttrListPanel(m_game, p_datas, m_paramType);
		} else {
			panel = new PlacementPanel(m_game); 
			var msg = panel as PlacementPanel;
			msg.setText(Localization.getString("TXT_NO_DATA_RIGHT_NOW"));
		}
		// Clears the area again, so only one panel is ever shown.
		emptyContentContainer();
		m_contentContainer.addElement(panel);
		panel.refreshPosition();
	}
	
	private void emptyContentContainer()
	{
		while (m_contentContainer != null && m_contentContainer.numChildren > 0)
		{
			var child = m_contentContainer.getChildAt(0);
			child.dispose(true);
		}
	}
	
	public override void dispose()
	{
		base.dispose();
		m_uiLayer = null;
		m_tabContainer = null;
		m_tabs = null;
		m_contentContainer = null;
	}
}
