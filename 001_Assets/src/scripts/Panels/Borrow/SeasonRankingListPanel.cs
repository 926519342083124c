/*
 * Season ranking panel with one tab per statistic. A tab click switches the active tab, clears the
 * content area, stores the chosen attribute type in BaseService.apiData and changes the game state
 * to fetch that list. renderListPanel, called with the result, shows either a PlayerAttrListPanel
 * for the rows or a placeholder with a no-data message.
 */
using Boo.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class SeasonRankingListPanel : UIContainer
{
	private GameMain m_game;
	private int m_tabIndex = -1; 
	private UILayer m_uiLayer;
	
	private UIContainer m_tabContainer;
	private UIImage m_contentContainer;

	private UITabWidget m_tabs;

	/// <summary>
	/// Stays -1 until a tab maps to an attribute, so a render before any click passes -1 to
	/// PlayerAttrListPanel.
	/// </summary>
	private int m_paramType = -1;

	public SeasonRankingListPanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		this.parseFile("UIData/TopPlayerListPanel");
		this.name = "topPlayerListPanel";
		this.setupLocal();
		this.setupTabs();
	}

	private void setupLocal()
	{	
		m_uiLayer = m_game.getUI();
		m_tabContainer = this.getView("attrTabContainer") as UIContainer;
		m_contentContainer = this.getView("attrContentContainer") as UIImage;
	}
	
	private void setupTabs()
	{
		string l_tabName = "playerAttrTabs";
		string l_templatePath = "UIData/PlayerAttrTabs";
		ICallable l_clickCallback = new CallableDelegate( new System.Action<UIButton>( tabClicked ) );

		m_tabs = new UITabWidget(m_game,l_tabName,l_templatePath,l_clickCallback);
		m_tabContainer.addElement(m_tabs);
	}

	private void tabClicked( UIButton p_tab )
	{
		int l_newIndex = m_tabs.getTabIndex(p_tab);
		
		// Tapping the tab that is already active does nothing, so repeated taps send no request.
		if(l_newIndex != m_tabs.currentIndex)
		{
			m_tabs.switchActive(p_tab);
			m_uiLayer.wipeOver();
			this.emptyContentContainer();
			
			// Tab indexes 0 to 6 map to ranking attributes; any other index keeps the previous
			// m_paramType.
			switch(l_newIndex)
			{
				case 0 :
				m_paramType = PlayerAttrConst.RANKING_POINTS;
				break;
				
				case 1 :
				m_paramType = PlayerAttrConst.RANKING_REBOUNDS;
				break;
				
				case 2 :
				m_paramType = PlayerAttrConst.RANKING_ASSISTS;
				break;
				
				case 3 :
				m_paramType = PlayerAttrConst.RANKING_STEALS;
				break;
				
				case 4 :
				m_paramType = PlayerAttrConst.RANKING_BLOCKS;
				break;
				
				case 5 :
				m_paramType = PlayerAttrConst.RANKING_SHOOT3P;
				break;

				case 6 : 
				m_paramType = PlayerAttrConst.RANKING_RATING;
				break;
			}

			BaseService.apiData.Clear();
			BaseService.apiData[ "attrType" ] = m_paramType;
			m_game.gameController.changeState( GameState.GET_PLAYER_SEASON_ATTR_LIST );
		}
	}

	public virtual void renderListPanel( Array p_datas )
	{
		UIContainer l_panel = null;

		// An empty or null list shows a PlacementPanel with the no-data text instead of an empty
		// ranking list.
		if (p_datas != null && p_datas.length > 0)
			l_panel = new PlayerAttrListPanel(m_game,p_datas,m_paramType);
		else
		{
			l_panel = new PlacementPanel(m_game);

			(l_panel as PlacementPanel).setText(Localization.getString("TXT_NO_DATA_RIGHT_NOW"));
		}
		// Anything added to the content area since the tab click cleared it is replaced, so only
		// one panel is shown.
		this.emptyContentContainer();
		m_contentContainer.addElement(l_panel);

		l_panel.refreshPosition();
	}

	private void emptyContentContainer()
	{
		// This always takes child 0, so it relies on dispose(true) removing that child from the
		// container for numChildren to drop.
		while(m_contentContainer != null && m_contentContainer.numChildren > 0)
			m_contentContainer.getChildAt(0).dispose(true);
	}

	public override void dispose()
	{
		base.dispose();
		
		m_uiLayer = null;
		m_tabContainer = null;
		m_tabs = null;
		m_contentContainer = null;
	}

	public virtual UITabWidget tabs
	{
		get { return m_tabs; }
	}

}
