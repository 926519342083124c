/*
 * Shows the user's nearby clubs in a vertical swipe list whose row slots are filled by drawItem,
 * and shows a notice when there is nothing to list. Every row slot's buttons are wired once at
 * construction. A tap maps the slot back to a data index, stages the club id in
 * BaseService.apiData and raises CLUB_DETAIL or JOIN_CLUB on the game. show() and hidden() switch
 * the list on and off, and the swipe area's layout size is saved at setup so show() can restore it
 * after hiddenResult shrinks it to zero.
 */
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;


[System.Serializable]
public class NearByClubPanel:UIContainer
{	
	UISwipeListVertical m_pageTable;
	
	GameMain m_game;
	
	float m_orgWidth;
	float m_orgHeight;
	UISwipeArea m_swipArea;
	
	
//Notice Part
	UIContainer m_notice;
	
		
	
	/// <summary>
	/// _setupLocal and _addListener look views up by name, so they run after parseFile has loaded
	/// the layout.
	/// </summary>
	public NearByClubPanel(GameMain p_game):base(true)
	{
		m_game = p_game;
		parseFile("UIData/NearByClubPanel");
		name = "nearByClubPanel";
		_setupLocal();
		_addListener();
	}
	
	void _setupLocal()
	{		
		m_pageTable = getView("pageTable") as UISwipeListVertical;	
		m_pageTable.callback = UICallable.of<object, int, int>(drawItem);		
		
		m_swipArea = m_pageTable.getView("swipearea") as UISwipeArea;		
		// Saved because hiddenResult zeroes the swipe area and show() puts this size back.
		m_orgWidth = m_swipArea.width;
		m_orgHeight = m_swipArea.height;
					
		m_notice = getView("notice") as UIContainer;
		m_notice.visible = false;
		
		m_pageTable.data = new Array();
		m_pageTable.draw();
		
	}
	
	void _addListener()
	{
		// Each hit-target/item pair names one row slot, e.g. "partin.1,0", so callbacks are bound
		// once per slot rather than once per club.
		for(int i=0;i<m_pageTable.numHitTargets;i++)
		{
			for(int j=0;j<m_pageTable.numItems;j++)
			{
				UIButton btn = m_pageTable.getView("listBackground."+i+","+j) as UIButton;
				UIButton partin = m_pageTable.getView("partin."+i+","+j) as UIButton;
				
				btn.addClickCallback(UICallable.of<UIButton>(detail));
				partin.addClickCallback(UICallable.of<UIButton>(joinIn));				
			}	
		}				
	}
	
	public virtual void show(Array p_data)
	{
		m_notice.visible = false;
		
		// A null list leaves the previous rows drawn and only shows the notice, while an empty
		// list redraws to nothing and also shows it.
		if(p_data!= null){
			m_pageTable.data = p_data;
			m_pageTable.draw();
			if(p_data.length==0)
				m_notice.visible=true;
			
		}
		else{
			m_notice.visible=true;
		}
	}
	
	public virtual void show()
	{
		m_swipArea.width = m_orgWidth;
		m_swipArea.height = m_orgHeight;
		m_pageTable.visible = true;
		m_pageTable.enabled = true;
		m_pageTable.data = m_game.user.club.nearbyClub;
		m_pageTable.draw();
		visible =true;	
		if(m_game.user.club.nearbyClub.length == 0)
			m_notice.visible=true;
		else
			m_notice.visible=false;
	}
	
	public virtual void hidden()
	{
		visible = false;
		hiddenResult();
	}
	
	public virtual void hiddenResult()
	{
		m_swipArea.width =0;
		m_swipArea.height =0;
		m_pageTable.visible = false;
		m_pageTable.enabled = false;
	}
	
	void drawItem(object p_data,int p_index,int p_draw) 
	{	
		bool requested = true;
		string append =  "."+p_index+","+p_draw;
		
		Hashtable data = p_data as Hashtable;
		UIImage logo = m_pageTable.getView("iconImage"+append) as UIImage;	
		UILabel name = m_pageTable.getView("culbName"+append) as UILabel;
		UILabel level = m_pageTable.getView("level"+append) as UILabel;
		UILabel teamNum = m_pageTable.getView("TeamNum"+append) as UILabel;
		
		name.text = data["clubName"].ToString();
		level.text = "Level"+data["clubLevel"].ToString();
		teamNum.text = data["clubCurrentTeamNum"].ToString()+"/"+data["clubMaxTeamNum"].ToString();
		
		bool hasRequest = false;	
		UILabel partText = m_pageTable.getView("partinlbl"+append) as UILabel;
		UIButton partBtn = m_pageTable.getView("partin"+append) as UIButton;
		// A missing haveRequest counts as no request, which leaves the join button enabled; a
		// present value must parse as a boolean.
		if(data["haveRequest"]!=null)
			hasRequest = bool.Parse(data["haveRequest"].ToString());
		
		if(hasRequest==requested){
			partText.text = Localization.getString("TXT_LABEL_TEAM_HAS_REQ");
			partBtn.enabled = false;
		}
		else{
			partText.text = Localization.getString("TXT_LABEL_TEAM_PARTIN");
			partBtn.enabled = true;
		}
			
		logo.image = "Club/Logo/logo-" + data["logoId"];
		
	}
	
	//加入球會	
	void joinIn(UIButton p_btn)
	{				    
		// The last three characters of the name are the slot suffix, e.g. "partin.2,1" gives "2,1"
		// and so "listBackground.2,1"; this holds only while both indices are single digits.
		string p_index = p_btn.name.Substring(p_btn.name.Length - 3);		
		UIButton targetBtn = m_pageTable.getView("listBackground."+p_index) as UIButton;	
		
		int index = m_pageTable.getIndex(targetBtn);		
		Hashtable club = m_pageTable.getDataByIndex(index) as Hashtable;
		
		// apiData is shared, so clearing it first keeps keys from an earlier request out of this
		// one.
		BaseService.apiData.Clear();
		BaseService.apiData["clubId"]=int.Parse(club["clubId"].ToString());	
		BaseService.apiData["p_index"]= index;
		// Sends type 3, where RecommendClubPanel sends type 1 for the same request.
		BaseService.apiData["type"]= 3;	

        m_game.handleMessage(0, GameState.JOIN_CLUB);

	}	
	
	//球會詳情	
	void detail(UIButton p_btn)
	{		
		string p_index = p_btn.name.Substring(p_btn.name.Length - 3);		
		int index = m_pageTable.getIndex(p_btn);		
		Hashtable club = m_pageTable.getDataByIndex(index) as Hashtable;	
		
		BaseService.apiData.Clear();
		BaseService.apiData["clubId"]=int.Parse(club["clubId"].ToString());	
		BaseService.apiData["from"]= 2;	
		BaseService.apiData["p_index"]= index;	
		BaseService.apiData["type"]= 3;	
        
        m_game.handleMessage(0, GameState.CLUB_DETAIL);

	}	
	
}
