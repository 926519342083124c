/*
 * Shows recommended clubs in a vertical swipe list and lets a drag gesture request a fresh set,
 * after which a cooldown blocks the list until the reset time has passed. drag reads the gesture,
 * and fling on mouse-up raises GET_RECOMMEND_CLUB. startTime, update and endTime run the cooldown
 * against the wall clock and write the remaining seconds back to user.club.recommendRepairSeconds.
 * Row and join taps stage a club id in BaseService.apiData and raise CLUB_DETAIL or JOIN_CLUB with
 * type 1. show, hiddenResult and update all check m_start to decide whether the cooldown panel or
 * the refresh panel applies.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/*
	RecommendClub Panel
*/


[System.Serializable]
public class RecommendClubPanel:UIContainer
{		
	UISwipeListVertical m_pageTable;
	
	GameMain m_game;
	
	float m_orgWidth;
	float m_orgHeight;
	UISwipeArea m_swipArea;
	
//CoolDown Part		
	UIContainer m_refreshPanel;
	UIContainer m_coolDownPanel;
	DateTime m_now;
	TimeSpan m_nextTimeleft;
	UILabel m_timeNum;
	UILabel m_timeLabel;
	UIMeterFill m_retimeFill;
	
	static Vector2 s_lastPosition = Vector2.zero;   
	static Vector2 s_startPosition = Vector2.zero;  
		
	/// <summary>
	/// m_start means a cooldown is running, m_canStart is armed by a long enough drag and consumed
	/// by the next mouse-up, and m_block asks update to reset and redraw the list once.
	/// </summary>
	Boolean m_start;
	Boolean m_canStart;
	Boolean m_block;
	/// <summary>
	/// Cooldown length, read once from recommendResetTime at setup and used as seconds in update's
	/// fill ratio.
	/// </summary>
	long m_totalTime;
	
	
	public RecommendClubPanel(GameMain p_game):base(true)
	{
		m_game = p_game;
		parseFile("UIData/RecommendClubPanel");
		name = "recommendClubPanel";
		_setupLocal();
		_addListener();
	}
	
	void _setupLocal()
	{		
		m_pageTable = getView("pageTable") as UISwipeListVertical;
		m_pageTable.callback = UICallable.of<object, int, int>(drawItem);		
		
		m_swipArea = m_pageTable.getView("swipearea") as UISwipeArea;
		m_orgWidth = m_swipArea.width;
		m_orgHeight = m_swipArea.height;
					
		m_coolDownPanel = getView("cooldownPanel") as UIContainer;	
		m_refreshPanel = getView("refreshPanel") as UIContainer;
		m_coolDownPanel.visible = false;		
		
		m_now = DateTime.Now;
		m_retimeFill = getView("timeFill") as UIMeterFill;
		m_retimeFill.percent = 0;			
				
		m_timeNum = getView("timeLeft") as UILabel;		
		m_totalTime = m_game.user.club.recommendResetTime;
			
		m_nextTimeleft = DateConverter.instance().convertToTimeSpanInterval(m_totalTime);		
		
		m_start = false;
		m_canStart = false;
		m_block = false;
		// Setup ends by drawing whatever recommendClub already holds.
		show(m_game.user.club.recommendClub);
		
	}
	
	void _addListener()
	{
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
		
		m_swipArea.addMouseUpCallback(UICallable.of(fling));
		m_swipArea.addDragCallback(UICallable.of<Vector2>(drag));
	}
	
	public virtual void show(Array p_data)
	{
		m_pageTable.data = p_data;		
		m_pageTable.reset();
		m_pageTable.draw();
	}
	
	public virtual void show()
	{
		m_swipArea.width = m_orgWidth;
		m_swipArea.height = m_orgHeight;
		m_pageTable.visible = true;
		m_pageTable.enabled = true;
		m_pageTable.data = m_game.user.club.recommendClub;		
		m_pageTable.reset();
		m_pageTable.draw();
		visible =true;
		
		// The swipe area is restored above and zeroed again while a cooldown runs, so reopening
		// the panel does not unlock the list early.
		if(m_start){	
			m_coolDownPanel.visible = true;
			m_refreshPanel.visible = false;
			m_swipArea.width = 0;
			m_swipArea.height = 0;	
		}
		else{
			m_coolDownPanel.visible = false;
			m_refreshPanel.visible = true;
		}
		
	}
	
	public virtual void startTime()
	{
		m_now = DateTime.Now;
		// Each start counts down the full m_totalTime again, measured from now.
		m_nextTimeleft = DateConverter.instance().convertToTimeSpanInterval(m_totalTime);
		
		m_coolDownPanel.visible = true;
		m_refreshPanel.visible = false;
		m_retimeFill.percent =0;
		m_swipArea.width = 0;
		m_swipArea.height = 0;
		m_start = true;
	}
	
	public virtual void endTime()
	{
		m_start=false;
		m_game.user.club.recommendRepairSeconds = 0;
		m_nextTimeleft = DateConverter.instance().convertToTimeSpanInterval(0);
		
		m_coolDownPanel.visible = false;
		m_refreshPanel.visible = true;
		m_retimeFill.tweenFillTo(0, 1);
		m_swipArea.width = m_orgWidth;
		m_swipArea.height = m_orgHeight;
	}	
	
	void drawItem(object p_data,int p_index,int p_draw) 
	{	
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
		if(data["haveRequest"]!=null)
			hasRequest = bool.Parse(data["haveRequest"].ToString());
		
		if(hasRequest){
			partText.text = Localization.getString("TXT_LABEL_TEAM_HAS_REQ");
			partBtn.enabled = false;
		}
		else{
			partText.text = Localization.getString("TXT_LABEL_TEAM_PARTIN");
			partBtn.enabled = true;
		}
			
		logo.image = "Club/Logo/logo-" + data["logoId"];
		
	}
	
	void fling()
	{				
		// New clubs are requested only if a drag armed m_canStart, and the flag is cleared on
		// every mouse-up, so each request needs a fresh drag.
		if(m_canStart)
			getRecommendClub();
		m_canStart= false;
	}
		
	void drag(Vector2 p_delta)
	{		
		Debug.Log("p_delta y "+p_delta.y);
		// A delta.y below -30 arms a refresh, e.g. -45 arms it and -20 does not; a positive
		// delta.y instead flags the list for a reset and redraw on the next update.
		if(p_delta.y<-30)
			m_canStart = true;
		else if(p_delta.y>0)
			m_block = true;
		
	}	
	
	public virtual void hidden()
	{
		visible = false;
		hiddenResult();
	}
	
	public virtual void hiddenResult()
	{
		m_swipArea.width = 0;
		m_swipArea.height = 0;		
		m_pageTable.visible = false;
		m_pageTable.enabled = false;
		// Hides only the panel that show() left visible for the current m_start state.
		if(m_start)
			m_coolDownPanel.visible = false;
		else
			m_refreshPanel.visible = false;
	}
	
	//加入球會	
	void joinIn(UIButton p_btn)
	{				    
		// The last three characters are the slot suffix, so this holds only while both slot
		// indices are single digits.
		string p_index = p_btn.name.Substring(p_btn.name.Length - 3);		
		UIButton targetBtn = m_pageTable.getView("listBackground."+p_index) as UIButton;	
		
		int index = m_pageTable.getIndex(targetBtn);		
		Hashtable club = m_pageTable.getDataByIndex(index) as Hashtable;

        BaseService.apiData.Clear();
        BaseService.apiData["clubId"] = int.Parse(club["clubId"].ToString());
        BaseService.apiData["p_index"] = index;
        BaseService.apiData["type"] = 1;
        
        m_game.handleMessage(0, GameState.JOIN_CLUB);
	}	
	
	//球會詳情	
	void detail(UIButton p_btn)
	{		
		string p_index = p_btn.name.Substring(p_btn.name.Length - 3);		
		int index = m_pageTable.getIndex(p_btn);		
		Hashtable club = m_pageTable.getDataByIndex(index) as Hashtable;	
		
		BaseService.apiData.Clear();
		BaseService.apiData["clubId"] = int.Parse(club["clubId"].ToString());			
		BaseService.apiData["p_index"]= index;	
		BaseService.apiData["type"]= 1;
		
		m_game.handleMessage(0, GameState.CLUB_DETAIL);
	}	
	
	public override void update()	{		
		base.update();
		if(m_start)
		{			
			m_timeNum.text = "等待"+m_nextTimeleft.Seconds+"秒刷新" ;
			
			DateTime nowTime = DateTime.Now;
			TimeSpan dtDiff;
			 
			float perent = 0;
			// The wall-clock time elapsed since the last measured frame is taken off the remaining
			// time, and the remaining seconds are written back to the club state.
			if(nowTime!=m_now){
				dtDiff = nowTime - m_now;
				m_nextTimeleft -= dtDiff;
				m_game.user.club.recommendRepairSeconds = (long)m_nextTimeleft.TotalSeconds;
				m_now = nowTime;				
				// The fill is elapsed over total, e.g. a 30 second cooldown with 12 seconds left
				// gives (30 - 12) / 30 = 0.6.
				perent =(float)((m_totalTime - m_nextTimeleft.TotalSeconds)/m_totalTime *1);				
				m_retimeFill.tweenFillTo(perent,1);
			}
			// perent stays 0 on a frame where the clock has not moved, so the cooldown can end
			// only on a frame that measured time.
			if(perent >=1)						
				endTime();
		}
		
		// Set by drag on a positive delta, then handled once here and cleared.
		if(m_block){
			m_pageTable.reset();
			m_pageTable.draw();
			m_block=false;
		}
	}
	
	private void listenGragUp() {		
		int delect = 0;		
		if (Event.current.type == EventType.MouseDown) {			
			s_startPosition = Event.current.mousePosition;			
			Debug.Log("s_startPosition "+s_startPosition.y);
		} 
		else if (EventType.MouseUp == Event.current.type) {			
			 delect = (int)(s_lastPosition.y-s_startPosition.y);
			Debug.Log("l_delta "+delect);
			if(delect<0)
				getRecommendClub();			 
		}
		if (EventType.MouseDrag == Event.current.type) {					
			s_lastPosition = Event.current.mousePosition;
			Debug.Log("s_lastPosition "+s_lastPosition.y);
		}
	}
	
	private void getRecommendClub()
	{
        m_game.handleMessage(0, GameState.GET_RECOMMEND_CLUB);
	}
}
