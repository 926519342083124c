/*
 * Shows the club's member list with a slide-in action menu per row for viewing a member or
 * changing their club standing. The constructor loads the layout, binds drawItem as the list's row
 * renderer, draws the club members and wires every row's buttons. Tapping a row runs selectTeam,
 * which slides any open menu away and then calls select to configure and slide in that row's menu.
 * select stores the chosen member in m_toUserId and the open menu in m_menu, which the action
 * handlers, drag and update read later. Each action clears BaseService.apiData, fills it and
 * passes a game state to GameMain.handleMessage.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class ClubMemberPanel : UIContainer
{
	UILabel m_memberinfo;
	
	UISwipeListVertical m_pageTable;
	
	UIViewArea m_viewArea;
	
	UIImage m_menu;
	
	GameMain m_game;
	
	/// <summary>
	/// X position an open menu slides to; a closed menu is parked at x 1000.
	/// </summary>
	int OFFSET_X = 320;

	UIButton m_selected;
	
	UISwipeArea m_swipArea;
	
	/// <summary>
	/// User id of the member whose menu was last opened by select; every action handler sends this
	/// id rather than reading it from the pressed button.
	/// </summary>
	long m_toUserId;
	
	/// <summary>
	/// Values sent as "settingType" with CLUB_MEMBER_SETING, one per action handler below.
	/// </summary>
	int TYPE_DETAIL = 0;
	
	int TYPE_BE_DIRECTOR = 1;
	
	int TYPE_CANCEL_DIRECTOR = 2;
	
	int TYPE_BE_MAIN = 3;
	
	int TYPE_CANCEL_MAIN = 4;

	int TYPE_FIRE = 5;

	public ClubMemberPanel  (GameMain p_game) : base (true)
	{
		m_game = p_game;
		parseFile ("UIData/ClubMemberPanel");
		this.name = "cubMemberPanel";
		
		// _setupLocal must run first, because _addListener looks up row views inside m_pageTable,
		// which it assigns.
		_setupLocal ();
		_addListener ();
	}

	/**
	 * Setup all local variables.
	 */
	void _setupLocal()
	{
		m_pageTable = this.getView("pageTable") as UISwipeListVertical;
		m_viewArea = this.getView("viewarea") as UIViewArea;
		
		m_swipArea = m_pageTable.getView("swipearea") as UISwipeArea;
		
		// The list calls this once per visible row with the row's data, its data index and its
		// draw slot, which together form the view name suffix drawItem uses.
		m_pageTable.callback = new Callable(args => { drawItem(args[0], Convert.ToInt32(args[1]), Convert.ToInt32(args[2])); return null; });
		show(m_game.user.club.clubMember);
	}

	/**
	 * Add listener to element on this UIElement.
	 */
	void _addListener()
	{
		// Every hit target and item slot gets the same handlers. button_2 and button_3 start with
		// these defaults, but changeButton replaces their callbacks each time a menu opens.
		for(int i =0 ; i < m_pageTable.numHitTargets; i ++)
		{
			for(int j=0 ; j< m_pageTable.numItems; j++)
			{
				(m_pageTable.getView("listBackground." + i + "," + j ) as UIButton ).addClickCallback( buttonCallback(selectTeam));
				(m_pageTable.getView("button_1." + i + "," + j ) as UIButton ).addClickCallback( buttonCallback(teamDetail));
				(m_pageTable.getView("button_2." + i + "," + j ) as UIButton ).addClickCallback( buttonCallback(teamDetail));
				(m_pageTable.getView("button_3." + i + "," + j ) as UIButton ).addClickCallback( buttonCallback(setMain));
				(m_pageTable.getView("button_4." + i + "," + j ) as UIButton ).addClickCallback( buttonCallback(fire));
			}
				
		}
		
		// Dragging the list hides an open menu so it does not stay attached to a row that has
		// scrolled.
		m_swipArea.addDragCallback(new Callable(args => { drag((Vector2)args[0]); return null; }));
	}

	/**
	 * Handceback on dragging
	 */
	void drag(Vector2 p_delta)
	{
		bool isVisibled = true;
		if(m_menu != null && m_menu.visible == isVisibled)
		{
			m_menu.visible =false;
			m_menu.x=1000;
		}
	}

	/**
	 * Open and setup a member list.
	 */
	public virtual void show(UnityScript.Lang.Array p_data)
	{
		// reset before assigning data starts the list again from scratch, whereas refresh keeps
		// the scroll position.
		m_pageTable.reset();
		m_pageTable.data = p_data;
		m_pageTable.draw();
	}
	
	
	/**
	 * Refresh memer list,that was move or fire by chairman.
	 */
	public virtual void refresh(UnityScript.Lang.Array p_data)
	{
		// m_pageTable.refresh returns the current scroll offset. After the new data is drawn,
		// rollTo returns the list there, so the list stays in place after a member is moved or
		// fired.
		float offsetY = m_pageTable.refresh();
		m_pageTable.data = p_data;
		m_pageTable.draw();
		m_pageTable.rollTo( offsetY );
	}

	/**
	 * Draw a image on list items.
	 */
	void drawItem(System.Object p_data, int p_index, int p_draw)
	{
		// View names end in ".index,slot", for example ".2,5" for index 2 and slot 5, matching the
		// names wired in _addListener.
		string suffix = "."+ p_index + "," + p_draw;
		
		Hashtable data = p_data as Hashtable;
		
		UIImage iconImage = m_pageTable.getView("iconImage" + suffix) as UIImage;
		
		UIImage roleImage = m_pageTable.getView("roleImage" + suffix) as UIImage;
		
		UIImage iconMain = m_pageTable.getView("iconMain" + suffix) as UIImage;
		
		UILabel teamName = m_pageTable.getView("teamName" + suffix) as UILabel;

		UILabel rating = m_pageTable.getView("rating" + suffix) as UILabel;

		UILabel level = m_pageTable.getView("level" + suffix) as UILabel;

		UILabel contribution = m_pageTable.getView("contribution" + suffix) as UILabel;

		
		teamName.text = data["teamName"].ToString();
		level.text = data["teamLevel"].ToString();
		rating.text = Localization.getString("TXT_LABEL_RATING") + "：" + data["teamRating"].ToString();
		
		// Rows without "userContribution" hide the label. For the viewing user's own row, the
		// value held in m_game.user.club is shown instead of the row data.
		if(data["userContribution"] != null)
		{
			if(m_game.user.userId == (int.Parse(data["userId"].ToString())))
				contribution.text = Localization.getString("TXT_LABEL_TEAM_CONTR") + "：" + m_game.user.club.contribution;
			else
				contribution.text = Localization.getString("TXT_LABEL_TEAM_CONTR") + "：" + data["userContribution"].ToString();	
			
		}
		else
			contribution.visible = false;
		
		
		// Status 1 marks a main player; this shows the icon and also selects the main variants in
		// checkMode.
		if(int.Parse(data["userClubStatus"].ToString()) == 1)
			iconMain.visible = true;
		else
			iconMain.visible = false;
		iconImage.image = "Logo/a"+data["teamLogoId"];

		// Roles 1, 2 and 3 pick the chairman, official and member marks; any other value leaves
		// roleImage as it was.
		switch(int.Parse(data["userClubRole"].ToString()))
		{
			case 1 :
				roleImage.image = "Club/Create/mark_chairman";
			break;
			
			case 2:
				roleImage.image = "Club/Create/mark_official";
			break;
			
			case 3:
				roleImage.image = "Club/Create/mark_member";
			break;

		}
		
		
		UIButton bgr = m_pageTable.getView("listBackground" + suffix) as UIButton;
	}

	/**
	 * Option dialog will show or hide when being pressed.
	 */
	void selectTeam (UIButton p_btn)
	{
		bool isVisibled = true;
		
		string postfix = null;

		UIImage menu = null;
		
		float timeTween = 0.2f;
		
		menu = m_menu;
		
		// Tapping the row whose menu is already open does nothing here.
		if(m_selected != null && m_selected == p_btn && menu != null && menu.visible == isVisibled)
			return;
		
		// If another row's menu is open, it is first tweened from OFFSET_X out to x 1000 over 0.2
		// seconds, and the new row is selected only when that tween completes.
		if(m_selected != null && menu != null && menu.visible == isVisibled)
		{
			Debug.Log("m_selected " + m_selected.name );
			menu.x =  OFFSET_X;
			menu.visible =  true;
			Hash tween = new Hash();
			tween.Add("target", TargetVar.X);
			tween.Add("value", 1000);
			menu.tweenTo (timeTween, 0.1f, 
							(UnityScript.Lang.Array)new Hash[] { tween }, 
							actionCallback(() => { select(p_btn); }),
							0);
		}
		else
		{
			select(p_btn);
		}

	}


	/**
	 * Open or hide option dialog.
	 */
	void select (UIButton p_btn)
	{
		Debug.Log("in select...");
		// The last three characters of the button name give the row suffix, so
		// "listBackground.2,5" yields "2,5"; this relies on both indices being single digits.
		string postfix = p_btn.name.Substring(p_btn.name.Length - 3);
		UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
		float timeTween = 0.2f;
		// The member data comes from the list by the button's index, not from the name suffix.
		int index = m_pageTable.getIndex(p_btn);	
		
		Hashtable data = m_pageTable.getDataByIndex ( index ) as Hashtable;
		
		bool isMain = false;
		
		int clubStatus = int.Parse(data["userClubStatus"].ToString());
		
		if(clubStatus == 1)
			isMain = true;
		
		// The menu is hidden and parked off to the side before reconfiguring, so the slide-in
		// tween below always starts from x 1000.
		menu.visible = false;
		menu.x = 1000;
		m_toUserId = (long)(long.Parse( data["userId"].ToString()));

		// checkMode rewires buttons 2 and 3 for the target's role and main status, then setEnable
		// limits them by the viewer's own role.
		checkMode(int.Parse( data["userClubRole"].ToString()),isMain, menu);
		
		setEnable(menu, m_game.user.club.userClubRole, int.Parse(data["userClubRole"].ToString()) , int.Parse(data["userId"].ToString()) );

		menu.visible =  true;
		Hash tween = new Hash();
		tween.Add("target", TargetVar.X);
		tween.Add("value", OFFSET_X);
		menu.tweenTo (timeTween, 0.1f, 
							(UnityScript.Lang.Array)new Hash[] { tween }, 
							actionCallback(() => { }),
							0);
		
		// These two fields let selectTeam, drag and update recognise and close this menu later.
		m_selected = p_btn;
		m_menu = menu;
	}
	
	void checkMode( int p_role, bool p_isMain, UIImage p_menu)
	{
		// Chairman and member rows map alike: mode 1 if main, otherwise 0. Official rows use 3 if
		// main, otherwise 2.
		switch(p_role)
		{
			//chairman
			case 1:				
				if(p_isMain)
					changeButton(1, p_menu); 
				else
					changeButton(0, p_menu);
			break;
			
			//official
			case 2:
				if(p_isMain)
					changeButton(3, p_menu);
				else
					changeButton(2, p_menu);
			break;
			
			//member
			case 3:
				if(p_isMain)
					changeButton(1, p_menu); 
				else
					changeButton(0, p_menu);
			break;
			
		}
	}


	/**
	 * Set action each button.
	 */
	void changeButton(int p_mode, UIImage p_menu)
	{
		UIButton m_btn_2 = null;
		UIButton m_btn_3 = null;
		
		UILabel m_btn_lbl_2 = null;
		UILabel m_btn_lbl_3 = null;
		
		
		string postfix = p_menu.name.Substring(p_menu.name.Length - 3);
		
		m_btn_2 = m_pageTable.getView("button_2." + postfix) as UIButton;
		m_btn_3 = m_pageTable.getView("button_3." + postfix) as UIButton;
		
		m_btn_lbl_2 = m_pageTable.getView("btnlbl_2." + postfix) as UILabel;
		m_btn_lbl_3 = m_pageTable.getView("btnlbl_3." + postfix) as UILabel;
		
		// Mode bit 1 (director) switches button_2 from promote to cancel, and bit 0 (main) does
		// the same for button_3. For example, mode 3 gives cancelDirector and cancelMain. The
		// callbacks are wiped first so that earlier handlers do not stack up.
		switch(p_mode)
		{
		
			case 0:		
				m_btn_2.wipeCallbacks();
				m_btn_3.wipeCallbacks();
				
				m_btn_2.addClickCallback( buttonCallback(setDirector) );
				m_btn_3.addClickCallback( buttonCallback(setMain) );			
				
				m_btn_lbl_2.text = Localization.getString("TXT_LABEL_BE_MANG");
				m_btn_lbl_3.text = Localization.getString("TXT_LABEL_BE_MAIN");
			break;
			
			
			case 1:
				m_btn_2.wipeCallbacks();
				m_btn_3.wipeCallbacks();
				
				m_btn_2.addClickCallback( buttonCallback(setDirector) );
				m_btn_3.addClickCallback( buttonCallback(cancelMain) );	

				m_btn_lbl_2.text = Localization.getString("TXT_LABEL_BE_MANG");
				m_btn_lbl_3.text = Localization.getString("TXT_LABEL_CANCEL_MAIN");					
			break;
			
			case 2:
				m_btn_2.wipeCallbacks();
				m_btn_3.wipeCallbacks();
				
				m_btn_2.addClickCallback( buttonCallback(cancelDirector) );
				m_btn_3.addClickCallback( buttonCallback(setMain) );	

				m_btn_lbl_2.text = Localization.getString("TXT_LABEL_CANCEL_MANG");
				m_btn_lbl_3.text = Localization.getString("TXT_LABEL_BE_MAIN");				
			break;
			
			case 3:
				m_btn_2.wipeCallbacks();
				m_btn_3.wipeCallbacks();

				m_btn_2.addClickCallback( buttonCallback(cancelDirector) );
				m_btn_3.addClickCallback( buttonCallback(cancelMain) );	

				m_btn_lbl_2.text = Localization.getString("TXT_LABEL_CANCEL_MANG");
				m_btn_lbl_3.text = Localization.getString("TXT_LABEL_CANCEL_MAIN");				
			break;
			
		}
	}


	/**
	 * Check can access on some case.
	 */
	void setEnable( UIImage p_menu, int p_role, int p_memberRole, int p_memberId)
	{
		UIButton m_btn_2 = null;
		UIButton m_btn_3 = null;
		UIButton m_btn_4 = null;
		
		string postfix = p_menu.name.Substring(p_menu.name.Length - 3);

		
		m_btn_2 = m_pageTable.getView("button_2." + postfix) as UIButton;		
		m_btn_3 = m_pageTable.getView("button_3." + postfix) as UIButton;
		m_btn_4 = m_pageTable.getView("button_4." + postfix) as UIButton;		
		
		// p_role is the viewer's role in the club. Only a chairman gets buttons 2 to 4 enabled;
		// officials and members get all three disabled. button_1 (detail) is never changed.
		switch(p_role)
		{
			//chairman
			case 1:
				m_btn_2.enabled = true;
				m_btn_3.enabled = true;	
				m_btn_4.enabled = true;			
				
				// When the target row is a chairman, a chairman viewer keeps only button_3 among
				// buttons 2 to 4.
				if(p_memberRole == 1)
				{
					m_btn_2.enabled = false;	
					m_btn_4.enabled = false;					
				}
				
				
			break;
			
			//official
			case 2:
				m_btn_2.enabled = false;
				m_btn_3.enabled = false;
				m_btn_4.enabled = false;				
			break;
			
			//member
			case 3:
				m_btn_2.enabled = false;
				m_btn_3.enabled = false;
				m_btn_4.enabled = false;					
			break;
			
		}
		
		// Whatever the viewer's role, the fire button is disabled on their own row.
		if(m_game.user.userId == p_memberId)
			m_btn_4.enabled = false;
	}
	
	void teamDetail(UIButton p_btn)
	{
		string postfix = p_btn.name.Substring(p_btn.name.Length - 3);	
		UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
		
		// apiData is shared request state, so it is cleared before each call and filled with only
		// this request's keys.
		BaseService.apiData.Clear();
		BaseService.apiData["userId"] = m_toUserId;
		
		m_game.handleMessage(0, GameState.GET_USER_TEAM_INFO);
		
		menu.visible = false;
		menu.x = 1000;
	}


	/**
	 * Request set the member to be director.
	 * @param p_btn Ref the button that was pressed. 
	 */
	void setDirector (UIButton p_btn)
	{
		string postfix = p_btn.name.Substring(p_btn.name.Length - 3);
		
		UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
		
		BaseService.apiData.Clear();
		BaseService.apiData["toUserId"] = m_toUserId;
		// Director, cancel-director, main and cancel-main all share this pattern and differ only
		// in settingType and in the label they are bound under.
		BaseService.apiData["settingType"] = TYPE_BE_DIRECTOR;
		
		m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
		
		menu.visible = false;
		menu.x = 1000;
	}


	/**
	 * Request set the menber back to be active.
	 * @param p_btn Ref the button that was pressed. 
	 */
	void cancelDirector (UIButton p_btn)
	{
		string postfix = p_btn.name.Substring(p_btn.name.Length - 3);
		
		UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
		
		BaseService.apiData.Clear();
		BaseService.apiData["toUserId"] = m_toUserId;
		BaseService.apiData["settingType"] = TYPE_CANCEL_DIRECTOR;
		
		m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
		
		menu.visible = false;
		menu.x = 1000;
	}


	/**
	 * Request set the member to be main player.
	 * @param p_btn Ref the button that was pressed. 
	 */
	void setMain (UIButton p_btn)
	{
		string postfix = p_btn.name.Substring(p_btn.name.Length - 3);
		
		UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
		
		BaseService.apiData.Clear();
		BaseService.apiData["toUserId"] = m_toUserId;
		BaseService.apiData["settingType"] = TYPE_BE_MAIN;
		
		m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
		
		menu.visible = false;
		menu.x = 1000;
	}


	/**
	 * Request set the member to be active.
	 * @param p_btn Ref the button that was pressed. 
	 */
	void cancelMain (UIButton p_btn)
	{
		string postfix = p_btn.name.Substring(p_btn.name.Length - 3);
		
		UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
		
		BaseService.apiData.Clear();
		BaseService.apiData["toUserId"] = m_toUserId;
		BaseService.apiData["settingType"] = TYPE_CANCEL_MAIN;
		
		m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
		
		menu.visible = false;
		menu.x = 1000;
	}


	/**
	 * Request fire the member.
	 * @param p_btn Ref the button that was pressed. 
	 */
	void fire (UIButton p_btn)
	{
		// The request is sent only from the popup's confirm callback.
		ConfirmPopup popup = m_game.getUI().showScreenOver(8) as ConfirmPopup;
		popup.setContent(Localization.getString("TXT_CONFIRM_FIRE_TEAM"));
		popup.addCallback(actionCallback(() =>
			{
				
				string postfix = p_btn.name.Substring(p_btn.name.Length - 3);
				
				UIImage menu = m_pageTable.getView("panelBG." + postfix) as UIImage;
				
				BaseService.apiData.Clear();
				BaseService.apiData["toUserId"] = m_toUserId;
				BaseService.apiData["settingType"] = TYPE_FIRE;
				
				// The local team count is lowered before the fire request is handed to GameMain.
				m_game.user.club.currentTeamNum = m_game.user.club.currentTeamNum - 1;
				
				m_game.handleMessage(0, GameState.CLUB_MEMBER_SETING);
				
				menu.visible = false;
				menu.x = 1000;
			}));
	}

	public override void dispose()
	{
		base.dispose();
	}

	public override void update()
	{
		base.update();
// Any mouse press, anywhere, hides an open menu.
bool isVisibled = true;
		Event currentEvent = Event.current;
		Vector2 mousePos = currentEvent.mousePosition;
		
		if(currentEvent.type == EventType.MouseDown  && m_menu != null && m_menu.visible == isVisibled)
		{
			m_menu.visible =false;
			m_menu.x=1000;
		}
	}

	/**
	 * Wrap a button handler as a callable.
	 */
	static ICallable buttonCallback(Action<UIButton> p_action)
	{
		// Adapts a button handler to ICallable. The first argument is cast with as, so a
		// non-button argument reaches the handler as null.
		return new Callable(args => { p_action(args[0] as UIButton); return null; });
	}

	/**
	 * Wrap a parameterless handler as a callable.
	 */
	static ICallable actionCallback(Action p_action)
	{
		return new Callable(args => { p_action(); return null; });
	}

	/**
	 * Callable that forwards its arguments to a delegate.
	 */
	class Callable : ICallable
	{
		/// <summary>
		/// Receives the raw argument array from the UI library and returns its result unchanged
		/// from Call.
		/// </summary>
		Func<object[], object> m_function;

		public Callable(Func<object[], object> p_function)
		{
			m_function = p_function;
		}

		public object Call(object[] args)
		{
			return m_function(args);
		}
	}
}
