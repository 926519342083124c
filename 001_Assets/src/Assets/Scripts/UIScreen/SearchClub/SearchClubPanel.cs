/*
 * Shows a club search form and a scrolling list of matching clubs, and turns button presses into
 * requests sent through GameMain. A search trims the typed name, puts it into the shared
 * BaseService.apiData table and sends SEARCH_CLUB. The no-argument show() later reads the results
 * from the user's club data, redraws the list and shows the notice when there are none. Row
 * buttons are bound once per list slot; a press maps the slot back to its data row, so the club id
 * can go out with CLUB_DETAIL or JOIN_CLUB.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SearchClubPanel : UIContainer
{
	private UIButton m_searchBtn;
	private UITextInput m_clubNameInput;
	private UISwipeListVertical m_pageTable;
	private GameMain m_game;	
	/// <summary>
	/// Swipe area size read once at setup, so show() can restore it after hiddenResult sets it to
	/// zero.
	/// </summary>
	private float m_orgWidth;
	private float m_orgHeight;
	private UISwipeArea m_swipArea;
	private bool m_callFinished;
	private HttpRequest m_call;
	private UIContainer m_notice;
	/// <summary>
	/// Set by show() or hasResult, and read only by showNotice to decide whether the notice is
	/// visible.
	/// </summary>
	private bool m_noResult;

	public SearchClubPanel(GameMain p_game) : base(true)
	{
		m_game = p_game;		
		parseFile("UIData/searchClubPanel");
		name = "searchClubPanel";
		_setupLocal();
		_addListener();
	}
	
	private void _setupLocal()
	{
		m_pageTable = getView("pageTable") as UISwipeListVertical;	
		// The list calls drawItem for each row it draws, passing that row's data and its slot
		// indices.
		m_pageTable.callback = new CallbackAdapter(new Action<System.Object, int, int>(drawItem));

		m_notice = getView("notice") as UIContainer;	

		m_searchBtn = getView("searchBtn") as UIButton;
		m_clubNameInput = getView("clubNameInput") as UITextInput;
		
		m_clubNameInput.text = string.Empty;

		m_swipArea = m_pageTable.getView("swipearea") as UISwipeArea;
		m_orgWidth = m_swipArea.width;
		m_orgHeight = m_swipArea.height;
		// Starts with an empty list, so no rows are drawn before a search returns.
		show(new UnityScript.Lang.Array());

		//確保不重複接到訊息
		m_game.user.club.searchKey = string.Empty;
		m_notice.visible = false;
	}
	
	private void _addListener()
	{
		m_searchBtn.addClickCallback(new ButtonCallable(search));
		//隊伍按鈕
		for(int i = 0; i<m_pageTable.numHitTargets; i++){		
			for(int j=0; j < m_pageTable.numItems; j++)
			{		
				UIButton detailBtn = m_pageTable.getView("listBackground."+i+","+j) as UIButton;
				UIButton joinInBtn = m_pageTable.getView("partin."+i+","+j) as UIButton;

				detailBtn.addClickCallback(new ButtonCallable(detail));		
				joinInBtn.addClickCallback(new ButtonCallable(joinIn));
			}
		}
	}

	public virtual void show(UnityScript.Lang.Array p_data)
	{
		m_pageTable.data = p_data;
		m_pageTable.reset();
		m_pageTable.draw();
	}

	public virtual void show()
	{
		// Undoes hiddenResult, which sets both of these to zero.
		m_swipArea.width = m_orgWidth;
		m_swipArea.height = m_orgHeight;

		m_pageTable.visible = true;
		m_pageTable.enabled = true;

		m_pageTable.data = m_game.user.club.searchResult; 
		
		
		m_pageTable.draw();

		visible = true;

		UnityScript.Lang.Array arr = m_game.user.club.searchResult;

		// A null result and an empty one both count as no result, which turns the notice on
		// through showNotice.
		if(arr == null || (arr != null && arr.length == 0))
			m_noResult = true;
		else
			m_noResult = false;

		showNotice();

	}

	private void drawItem(System.Object p_data, int p_index, int p_draw)
	{
		// All views in a row share a suffix of slot indices: index 0 and draw 3 give .0,3, so the
		// name label is culbName.0,3.
		string realIndex = "."+p_index+","+p_draw;

		System.Collections.Hashtable data = p_data as System.Collections.Hashtable;

		UIImage icon			=	m_pageTable.getView("iconImage"+realIndex) as UIImage;
		UILabel clubNameLabel	=	m_pageTable.getView("culbName"+realIndex) as UILabel;
		UILabel infoLevelLabel	=	m_pageTable.getView("level"+realIndex) as UILabel;
		UILabel TeamNumLabel	=	m_pageTable.getView("TeamNum"+realIndex) as UILabel;				
		
		clubNameLabel.text	= data["clubName"].ToString();
		// A clubLevel of 5 gives Level5, with no space.
		infoLevelLabel.text = "Level" + data["clubLevel"].ToString();
		TeamNumLabel.text	= data["clubCurrentTeamNum"].ToString()+"/"+data["clubMaxTeamNum"].ToString();
		
		// -
		// - 已經 request club
		// -
		bool haveRequest = false;
		UILabel joinLabel  =	m_pageTable.getView("partinlbl"+realIndex) as UILabel;
		UIButton joinBtn   =	m_pageTable.getView("partin"+realIndex) as UIButton;
		// A missing haveRequest key counts as no request and leaves the join button enabled. A
		// present value goes through bool.Parse on its string form.
		if(data["haveRequest"] != null)
			haveRequest = bool.Parse(data["haveRequest"].ToString());
		if(haveRequest)
		{
			joinLabel.text	= Localization.getString("TXT_LABEL_TEAM_HAS_REQ");
			joinBtn.enabled		= false;
		}
		else
		{
			joinLabel.text	= Localization.getString("TXT_LABEL_TEAM_PARTIN");
			joinBtn.enabled		= true;
		}
		
		
		// A logoId of 7 gives the path Club/Logo/logo-7.
		icon.image			= "Club/Logo/logo-"+data["logoId"];

		
	}
	public virtual void hasResult(bool p_hasResult)
	{
		// Only stores the flag; the notice changes the next time showNotice runs.
		m_noResult = !p_hasResult;
	}

	public virtual void showNotice()
	{
		if (m_noResult)
			m_notice.visible = true;
		else
			m_notice.visible = false;
	}

	private void search(UIButton p_btn)
	{
		string clubName = m_clubNameInput.text.Trim();

		// A blank or all-space name sends nothing.
		if(clubName == string.Empty)
			return;		

		// apiData is shared, so it is cleared to keep keys from an earlier request out of this
		// one.
		BaseService.apiData.Clear();
		BaseService.apiData["clubName"] = clubName;
		m_game.handleMessage(0, GameState.SEARCH_CLUB);
	}

	public virtual void hiddenResult()
	{
		m_swipArea.width = 0;
		m_swipArea.height = 0;

		m_pageTable.visible = false;
		m_pageTable.enabled = false;
	}

	public virtual void hidden()
	{
		hiddenResult();
		visible = false;
	}

	private void joinIn(UIButton p_btn)
	{
		// The last three characters of the name are the slot suffix, e.g. partin.0,3 gives 0,3.
		// That suffix finds the row background, whose index getIndex knows.
		string btnId = p_btn.name.Substring(p_btn.name.Length-3);

		UIButton lbk = m_pageTable.getView("listBackground."+btnId) as UIButton;
		int index = m_pageTable.getIndex(lbk);
		System.Collections.Hashtable data = m_pageTable.getDataByIndex(index) as System.Collections.Hashtable;

		BaseService.apiData.Clear();
		BaseService.apiData["clubId"] = int.Parse(data["clubId"].ToString());
		BaseService.apiData["p_index"] = index;
		BaseService.apiData["type"] = 2;
		m_game.handleMessage(0, GameState.JOIN_CLUB);
	}

	private void detail(UIButton p_btn)
	{
		string btnId = p_btn.name.Substring(p_btn.name.Length-3);
		// The background is the pressed button itself, so its slot index maps straight to a data
		// row.
		int index = m_pageTable.getIndex(p_btn);
		System.Collections.Hashtable data = m_pageTable.getDataByIndex(index) as System.Collections.Hashtable;		

		
		BaseService.apiData.Clear();
		BaseService.apiData["clubId"] = int.Parse(data["clubId"].ToString());
		BaseService.apiData["p_index"] = index;
		BaseService.apiData["type"] = 2;
		m_game.handleMessage(0, GameState.CLUB_DETAIL);
	}
}
