/*
 * Shows the player's profile panel with team, level, experience, id, linked account and club
 * details, and buttons that open notice, contact, settings and VIP screens over it. The
 * constructor binds the views, fills them from m_game.user and requests fresh profile data. A
 * guest binds an account through a web portal: update notices the finished web login, decodes the
 * saved account file and asks the platform to upgrade the guest, and upgradeCallback applies the
 * result and redraws.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.IO;
using System;
/// <summary>
/// My profile screen.
/// </summary>
[System.Serializable]
public class MyProfileScreen : UIWindow
{
	private UIImage m_teamLogo;
	private UILabel m_teamName;
	private UILabel m_teamLevel;
	private UILabel m_vipLevel;
	private UILabel m_exp;
	private UILabel m_plamformAccount;
	private UIButton m_bindingBtn;
	private UILabel m_clubName;
	private UILabel m_clubLevel;
	private UIButton m_noticeBtn;
	private UIButton m_contectBtn;
	private UIButton m_settingBtn;
	private UIButton m_VIPBtn;
	private UILabel m_idLbl;
	
	private string userId;
	private string userName;
	private GameMain m_game;
	
	public MyProfileScreen( GameMain p_game ) : base() {
		m_game = p_game;
		this.parseFile( "UIData/MyProfileScreen" );
		this.name = "myProfileScreen";
		_setupLocal();
	}
	
	private void _setupLocal() {
		m_teamLogo = this.getView( "teamLogo" ) as UIImage;
		m_teamName = this.getView( "teamName" ) as UILabel;
		m_teamLevel = this.getView( "teamLevel" ) as UILabel;
		m_vipLevel = this.getView( "vipLevel" ) as UILabel;
		m_exp = this.getView( "exp" ) as UILabel;
		m_plamformAccount = this.getView( "plamformAccount" ) as UILabel;
		m_bindingBtn = this.getView( "bindingBtn" ) as UIButton;
		m_clubName = this.getView( "clubName" ) as UILabel;
		m_clubLevel = this.getView( "clubLevel" ) as UILabel;
		m_noticeBtn = this.getView( "noticeBtn" ) as UIButton;
		m_contectBtn = this.getView( "contectBtn" ) as UIButton;
		m_settingBtn = this.getView( "settingBtn" ) as UIButton;
		m_VIPBtn = this.getView( "VIPBtn" ) as UIButton;
		m_idLbl = this.getView( "idLbl" ) as UILabel;
		
		
		UIButton alphaBG = this.getView("screenBG") as UIButton;
		UIImage colorBG = this.getView("BGColor") as UIImage;
		colorBG.alpha = 0.75f;
		
		alphaBG.addClickCallback( new Callback0( dispose ) );
		
		// Views are filled from the user data already held, before the profile request below is
		// sent.
		refreshData();
		
		m_noticeBtn.addClickCallback( new Callback1( toNotice ) );
		m_contectBtn.addClickCallback( new Callback1( toContect ) );
		m_settingBtn.addClickCallback( new Callback1( toSetting ) );
		
		m_game.handleMessage( (int)GameState.CONSTANTS_CHANGE, GameState.GET_MYPROFILE );
		
	}
	
	public virtual void  toNotice( UIButton p_button )  {
		
		NoticeScreen ns = (NoticeScreen)m_game.getUI().showScreenOver( 43 );
	}
	public virtual void  toContect( UIButton p_button )  {
		AboutUsScreen asc = (AboutUsScreen)m_game.getUI().showScreenOver( 73 );
	}
	public virtual void  toSetting( UIButton p_button )  {
		global::SystemSettingScreen sss = (global::SystemSettingScreen)m_game.getUI().showScreenOver( 74 );
	}
	
	public virtual void  toVip( UIButton p_button )  {
		VIPScreen vs = (VIPScreen)m_game.getUI().showScreenOver( 75 );
	}
	
	public virtual void  toBinding( UIButton p_button )  {
		WebViewHelper.LoginGamePortal( );
	}
	
	/// <summary>
	/// Refreshs the data.
	/// </summary>
	public virtual void  refreshData()  {
		// Names longer than this many characters are cut, so a 10-character name such as
		// ABCDEFGHIJ becomes ABCDEFG...
		int username_max_length = 7;
		UserV2 user = m_game.user;
		m_teamLogo.image = "Logo/a" + user.teamVo.logoId;
		m_teamName.text = user.teamVo.teamName;
		
		int totalTeamExpToLastLevel = CardConstants.instance().getUserTotalExpToLevel( m_game.user.teamVo.level );
		int NextTeamLevelExp = CardConstants.instance().getUserExpToLevel( m_game.user.level+1 );
		// Experience is shown relative to the current level. With user.exp 1500 and 1200 needed to
		// reach the current team level, the label reads 300 / the next level's requirement.
		int showUserExp = user.exp - totalTeamExpToLastLevel;
		
		m_teamLevel.text = user.teamVo.level + string.Empty;
		m_vipLevel.text = user.vipLv + string.Empty;
		m_exp.text = showUserExp + " / " + NextTeamLevelExp;
		m_idLbl.text = user.userId + string.Empty;
		
		//--- for platform user button ---
		m_bindingBtn.wipeCallbacks();
		// Callbacks are wiped first because refreshData runs again from upgradeCallback; without
		// the wipe, each refresh would add another toBinding handler. Guests get the visible
		// binding button and an empty account label. Bound users see their social name, truncated
		// like the club name.
		if ( user.isGuest )
		{
			m_bindingBtn.visible = true;
			m_bindingBtn.addClickCallback( new Callback1( toBinding ) );
			m_plamformAccount.text = string.Empty;
		}
		else
		{
			m_bindingBtn.visible = false;
			string socialname = m_game.user.socialName;
			m_plamformAccount.text = ( socialname.Length <= username_max_length ) ? socialname : socialname.Substring( 0, username_max_length ) + "...";
		}
		//--------------------------------
		
		if ( user.hasInClub && user.club != null && user.club.clubName != null )
		{
			// Club name and level appear only when the user is in a club with a named club object;
			// otherwise both labels get the same placeholder text.
			string tempName = user.club.clubName;
			m_clubName.text = (tempName.Length <= username_max_length)? tempName : tempName.Substring( 0, username_max_length ) + "...";
			m_clubLevel.text = string.Empty + user.club.clubLevel;
		}
		else
		{
			m_clubName.text = "无";
			m_clubLevel.text = "无";
		}
		
		// The VIP button gets its handler only when a VIP record exists; otherwise it has no click
		// callback.
		var vipVo = m_game.user.assistant.vipVo;
		if(vipVo != null) {
			m_VIPBtn.wipeCallbacks();
			m_VIPBtn.addClickCallback( new Callback1( toVip ) );
		}
		
	}
	
	/// <summary>
	/// Upgrades the callback.
	/// </summary>
	/// <param name='jsonString'>
	/// Json string.
	/// </param>
	public virtual void  upgradeCallback( string jsonString )  {
		var SUCCESS = true;
		WebViewHelper.RemoveWebView();
		Debug.Log( " -- upgrade callback -- " + jsonString );
		
		// Expects jsonResponse.response to hold a boolean; the cast throws if it is missing.
		var targetObject = MiniJSON.MiniJSON.jsonDecode( jsonString ) as Hashtable;
		var jsonResponse = targetObject[ "jsonResponse" ] as Hashtable;
		var isUpgrade = (bool) jsonResponse[ "response" ];
		
		// On success, the userId and userName decoded in update become the user's social identity.
		// On failure, the saved account file is deleted. Either way refreshData redraws, which
		// hides the binding button once isGuest is false.
		if ( isUpgrade == SUCCESS )
		{
			//sync game info
			m_game.user.socialId = userId;
			m_game.user.socialName = userName;
			m_game.user.isGuest = false;
		}else File.Delete(m_game.account_file_path);
		
		refreshData();
		
	}
	
	/// <summary>
	/// Noes the upgrade callback.
	/// </summary>
	public virtual void  noUpgradeCallback() {
		
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void  update()  {
		var SUCCESS = true;
		base.update();
		//make sure that guest account binding normal account successfully
		if ( m_game.loginWithWebView == SUCCESS )
		{
			// The flag is cleared before anything else, so the file is read and the upgrade
			// requested once per completed web login rather than on every frame.
			m_game.loginWithWebView = false;
			
			var json = File.ReadAllText( m_game.account_file_path );
			var accountTable = MiniJSON.MiniJSON.jsonDecode( json ) as Hashtable;
			// Both account fields in the file are Base64-encoded UTF-8 text; they are kept in
			// fields until upgradeCallback needs them.
			userId = System.Text.Encoding.UTF8.GetString( Convert.FromBase64String( (string)accountTable[ "userId" ] ) );
			userName = System.Text.Encoding.UTF8.GetString( Convert.FromBase64String( (string)accountTable[ "userName" ] ) );
			Debug.Log( " -- upgrade --" + m_game.user.socialId + ", " + userId + ", " + userName );
			
			Hashtable reqParam = new Hashtable();
			
			reqParam[ "guestAccountId" ] = m_game.platform.platformUser.uid;
			reqParam[ "normalAccountId" ] = userId;
			reqParam[ "normalAccountName" ] = userName;
			
			m_game.platform.upgradeAccount( new Callback2( upgradeCallback ), new Callback0( noUpgradeCallback ), reqParam );
			
		}
	}
	
	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void  dispose()  {
		
		base.dispose();
		
		m_game = null;
		
		m_teamLogo = null;
		m_teamName = null;
		m_vipLevel = null;
		m_teamLevel = null;
		m_exp = null;
		m_plamformAccount = null;
		m_bindingBtn = null;
		m_clubName = null;
		m_clubLevel = null;
		m_noticeBtn = null;
		m_contectBtn = null;
		m_settingBtn = null;
		m_VIPBtn = null;
		m_idLbl = null;
	}
}
