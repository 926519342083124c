/*
 * Shows the club entry screen with two tabs: one stacks create, recommend and search panels in the
 * content panel, the other builds a nearby-club panel when the GPS status allows it. Tab clicks,
 * the public show and hide calls and the return button all steer the same panels through three
 * flags: whether the create group is hidden, whether the nearby panel is hidden, and whether a
 * search result has been shown. Views must be looked up before listeners attach, because attaching
 * at once selects the first tab and renders its panels.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class BeforeInClubScreen : UIWindowWithBar
{
	public	BeforeInClubScreen ( GameMain p_game ) : base( p_game ) 
	{
		this.parseFile("UIData/BeforeInClubScreen");
		this.name = "beforeInClubScreen";
		this._setupLocal();
		this._addListener();
	}

	/// <summary>
	/// Starts at -1, so the first tabClicked call differs from it for any tab and always renders a
	/// panel.
	/// </summary>
	private int m_tabIndex = -1;

	private UILayer 	 m_uiLayer;
	private UIContainer	 m_tabContainer;
	private UIContainer	 m_tabActivedBar;
	private UIImage		 m_contentContainer;
	private SearchClubPanel m_searchClubPanel;
	private RecommendClubPanel m_recommendClubPanel;
	private CreateClubPanel m_createClubPanel;
	private NearByClubPanel m_nearByClubPanel;

	/// <summary>
	/// Set when the create, recommend and search group is hidden behind a nearby or detail view;
	/// renderCreateClub and back use it to restore that group instead of rebuilding it.
	/// </summary>
	private bool		m_isCreateClubHide = false;
	private bool 		m_isNearbyClubHide = false;
	/// <summary>
	/// Stays true once showSearchResult runs; showCreateScreen then restores the search panel with
	/// its result instead of the notice.
	/// </summary>
	private bool 		m_isSearchClubShow = false;

	private	void _setupLocal()
	{
		m_uiLayer = m_game.getUI();

	 	m_tabContainer 	 = this.getView("tabContainer")    as UIContainer;
		m_tabActivedBar  = this.getView("tabActiveBar")    as UIContainer;
		m_contentContainer = this.getView("contentPanel") as UIImage;
		_setupTabs();
		addReturnCallback(new ButtonCallable(back));
	}

	private	void _addListener()
	{
		for(int i = 0;i < m_tabContainer.numChildren; i ++ )
		{
			UIButton _tab = m_tabContainer.getChildAt(i) as UIButton;
			_tab.addClickCallback(new ButtonCallable(tabClicked));
		}
		// Opens the first tab, which through tabClicked renders the create group.
		tabClicked(m_tabContainer.getChildAt(0) as UIButton);
	}

	private	void _setupTabs()
	{
		// Hides every marker in the active bar; tabClicked then shows only the one for the chosen
		// tab.
		for(int i = 0;i < m_tabActivedBar.numChildren; i ++ )
		{
			UIImage _tab = m_tabActivedBar.getChildAt(i) as UIImage;
			_tab.visible = false;
		}
	}

	private	void tabClicked( UIButton p_tab )
	{
		// The tab index is the last character of the button name, so names must end in one digit;
		// e.g. a tab named "tab1" gives 1, which selects marker child 1 and renderPanel case 1.
		int _idx = UnityBuiltins.parseInt(p_tab.name.Substring(p_tab.name.Length-1,1));
		// Clicking the tab that is already open does nothing, so its panels are not rebuilt.
		if(_idx != m_tabIndex)
		{
			_setupTabs();
			UIImage _activedBar = m_tabActivedBar.getChildAt(_idx) as UIImage;
			if(_activedBar != null)
				_activedBar.visible = true;
			m_tabIndex = _idx;
		
			renderPanel(m_tabIndex);
		}
	}

	private void renderPanel (int p_tabIndex) 
	{
		// Index 1 shows the nearby view; 0 and any other index fall back to the create group.
		switch(p_tabIndex)
		{
			case 0:
				renderCreateClub();
			break;
			case 1:
				renderNearByClub();
			break;
			default:
				renderCreateClub();
			break;
		}
	}

	private void renderRecommend () {
		UIContainer _recommend = new RecommendClubPanel(m_game);
		m_recommendClubPanel = (RecommendClubPanel)_recommend;
		this.addContainer(_recommend);
	}

	/// <summary>
	/// Adds the panel to the content panel and refreshes its position; a null panel is ignored.
	/// </summary>
	public virtual void addContainer (UIContainer p_content) {
		if(null != p_content){
			m_contentContainer.addElement(p_content);
			p_content.refreshPosition();
		}
	}

	private void renderCreateClub () {
		UIContainer _detail = m_contentContainer.getChildBy("clubDetailScreen");
		// When the create group was only hidden, it is shown again as it was; the nearby panel, if
		// any, and an open detail view are disposed first so they do not stay on top.
		if(m_isCreateClubHide == true && null != m_nearByClubPanel)
		{
			m_nearByClubPanel.dispose(true);
			m_nearByClubPanel = null;
			if(null != _detail)
				_detail.dispose();
			showCreateScreen();
		}
		else if(m_isCreateClubHide == true && null == m_nearByClubPanel)
		{
			if(null != _detail)
				_detail.dispose();
			showCreateScreen();
		}
		else
		{
			// Otherwise any existing panels are disposed and a new group is built, added in the
			// order create, recommend, search.
			if(null != m_createClubPanel)
				m_createClubPanel.dispose(true);
			if(null != m_recommendClubPanel)
				m_recommendClubPanel.dispose(true);
			if(null != m_searchClubPanel)
				m_searchClubPanel.dispose(true);
			UIContainer _createClub = new CreateClubPanel(m_game);
			m_createClubPanel = (CreateClubPanel)_createClub;
			this.addContainer(_createClub);
			this.renderRecommend();
			this.renderSearchClub();
			m_isCreateClubHide = false;
		}
	}

	// 查詢俱樂部
	private void renderSearchClub () {
		UIContainer _searchClub = new SearchClubPanel(m_game);
		m_searchClubPanel = (SearchClubPanel)_searchClub;
		this.addContainer(_searchClub);
	}
	
	// 顯示附近俱樂部資訊
	public virtual void showNearbyClub (UnityScript.Lang.Array p_data) {
		// Any open detail view is closed and the create group hidden before the nearby panel shows
		// the data; m_nearByClubPanel must already exist, as there is no null check here.
		UIContainer _choiceClub = m_contentContainer.getChildBy("clubDetailScreen"); 
		if(null != _choiceClub)
			_choiceClub.dispose();
		hideCreateScreen();
		m_nearByClubPanel.show(p_data);
	}
	// 顯示附近俱樂部資訊
	public virtual void showNearbyClub () {
		m_nearByClubPanel.show();
		m_isNearbyClubHide = false;
	}

	// 隱藏附近俱樂部資訊
	public virtual void hideNearbyClub () {
		m_nearByClubPanel.hidden();
		m_isNearbyClubHide = true;
	}

	private void renderNearByClub () {
		InfoPopup _popup = null;
		// Status 0 rebuilds the nearby panel and asks the game for the nearby-club state; status 1
		// and any other value only show an info popup, each with its own localized notice, and
		// leave the current panel as it is.
		if(GPS.status == 0)
		{
			if(null != m_nearByClubPanel)
				m_nearByClubPanel.dispose(true);
			UIContainer _nearBy = new NearByClubPanel(m_game);
			m_nearByClubPanel = (NearByClubPanel)_nearBy;
			this.addContainer(_nearBy);

			m_game.handleMessage( GameMessage.NONE, GameState.NEARBY_CLUB );
			m_isNearbyClubHide = false;
		}
		else if(GPS.status == 1)
		{
			_popup = m_game.getUI().showScreenOver( (int)UIScreen.InfoPopup ) as InfoPopup;
			_popup.showIcon( false );
			_popup.setContent(Localization.getString("TXT_GPS_NOTICE2"));
               
		}
		else
		{
			_popup = m_game.getUI().showScreenOver( (int)UIScreen.InfoPopup ) as InfoPopup;
			_popup.showIcon( false );
			_popup.setContent(Localization.getString("TXT_GPS_NOTICE"));
		}
	}

	// 顯示查詢結果
	public virtual void showSearchResult (UnityScript.Lang.Array p_data) {
		
		// The search panel gets the data and is shown, and the recommend panel's endTime is
		// called; the flag set below makes later restores bring back the search result.
		if(null != m_searchClubPanel){
			m_searchClubPanel.show(p_data);
			m_searchClubPanel.show();
		}

		if(null != m_recommendClubPanel){
			m_recommendClubPanel.endTime();
		}
		m_isSearchClubShow = true;
	}
	public virtual void hideRecommendPanel () 
	{
		if(null != m_recommendClubPanel){
			m_recommendClubPanel.hiddenResult();
		}
	}

	public virtual void showRecommendPanel () 
	{
		if(null != m_recommendClubPanel){
			m_recommendClubPanel.show();
		}
	}

	// 顯示推薦俱樂部
	public virtual void showRecommendPanel (UnityScript.Lang.Array p_data) {
		if(null != m_recommendClubPanel){
			m_recommendClubPanel.show(p_data);
			m_recommendClubPanel.startTime();
		}
	}
	public virtual void showRecommendPanel2 (UnityScript.Lang.Array p_data) {
		if(null != m_recommendClubPanel){
			m_recommendClubPanel.show(p_data);
		}
	}
	public virtual void hideCreateScreen () {

		// Acts only when all three panels exist, so the hidden flag is set only while the whole
		// group is present.
		if(null != m_recommendClubPanel && null != m_searchClubPanel && null != m_createClubPanel){
			m_createClubPanel.visible = false;
			m_searchClubPanel.hidden();
			m_recommendClubPanel.hidden();
			m_isCreateClubHide = true;
		}	
	}
	public virtual void showCreateScreen() {
		if(null != m_recommendClubPanel && null != m_searchClubPanel && null != m_createClubPanel){
			m_createClubPanel.visible = true;

			// After a search, the search panel comes back with its result and the recommend result
			// is hidden; before any search, the recommend panel shows and the search panel shows
			// its notice without a result.
			if(m_isSearchClubShow)
			{
				m_searchClubPanel.show();
				m_recommendClubPanel.show();
				m_recommendClubPanel.hiddenResult();
			}
			else
			{
				m_recommendClubPanel.show();
				m_searchClubPanel.show();
				m_searchClubPanel.hiddenResult();
				m_searchClubPanel.hasResult(true);
				m_searchClubPanel.showNotice();
			} 	
			m_isCreateClubHide = false;
		}	
	}

	 public virtual void changeDetailPanelState() {
      ClubDetailScreen _detailScreen = m_contentContainer.getChildBy("clubDetailScreen") as ClubDetailScreen;
      if(_detailScreen != null)
      _detailScreen.setBtnApplying();
	}

	private void emptyContentContainer () {
		// Disposes child 0 again and again, so the loop relies on dispose(true) taking each child
		// out of the container to end; a null container is skipped.
		while( null != m_contentContainer && m_contentContainer.numChildren > 0)
		{
			m_contentContainer.getChildAt(0).dispose( true );
		}
	}

	private	void back( UIButton p_btn )
	{

		// With the create group hidden by a detail view, Back closes the detail and restores the
		// group; with no detail open it clears the flag and leaves for the landing screen.
		if(m_isCreateClubHide == true && !m_isNearbyClubHide) {
			UIContainer _createDetail = m_contentContainer.getChildBy("clubDetailScreen");
			if(null != _createDetail)
			{
				_createDetail.dispose();
				showCreateScreen();
			}
			else
			{
				m_isCreateClubHide = false;
				this.toLanding();
			}
		}else if(m_isNearbyClubHide == true && m_isCreateClubHide == true){
			UIContainer _nearbyDetail = m_contentContainer.getChildBy("clubDetailScreen");
			if(null != _nearbyDetail)
			{
				_nearbyDetail.dispose();
				showNearbyClub();
			}
			else
			{
				m_isNearbyClubHide = false;
				this.toLanding();
			}

		}
		else
		{
			this.toLanding();
		}
	}
	
	public	override void dispose()
	{
		base.dispose();
		// Drops the layer and content references after the base cleanup; the panel fields keep
		// their values.
		m_uiLayer = null;

		m_contentContainer = null;
	}
}
