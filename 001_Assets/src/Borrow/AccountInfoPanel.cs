/*
 * Shows whether the player is a guest or has a linked account, and turns a guest into a normal
 * account after a web-view login. Each frame, update checks a flag on the game object. When the
 * flag is set, it reads the saved account file, decodes the Base64 user id and name, and asks the
 * platform to upgrade the guest account. The upgrade callback either copies the id and name onto
 * the user or deletes the account file, then redraws the display. The display reads that same file
 * to get the name it shows.
 */
using System.Collections;
using System.IO;
using UnityEngine;

[System.Serializable]
public class AccountInfoPanel : UIContainer
{
	private GameMain m_game;
	/// <summary>
	/// Hold the decoded id and name from update until upgradeCallback runs, because the callback
	/// only receives the server's reply string.
	/// </summary>
	private string userId;
	private string userName;

	private UIImage m_notLoginIcon;
	private UILabel m_guestPlsLbl;
	private UIButton m_loginBtn;

	private UIImage m_haveLoginIcon;
	private UILabel m_platformAccountLbl;
	private UILabel m_qyhLbl;
	private UILabel m_accounthLbl;

	public AccountInfoPanel( GameMain p_game ) : base( true )
	{
		m_game = p_game;
		this.parseFile( "UIData/AccountInfoPanel" );
		this.name = "accountInfoPanel";
		// setupLocal must run first, since setupDisplay writes to the widget fields that it looks
		// up.
		this.setupLocal();
		this.setupDisplay();
	}

	public override void update()
	{
		base.update();

		if ( m_game.loginWithWebView == true )
		{
			// The flag is cleared before the work, so one login sends a single upgrade request
			// instead of one per frame.
			m_game.loginWithWebView = false;

			Hashtable l_accountData = MiniJSON.MiniJSON.jsonDecode( File.ReadAllText( m_game.account_file_path  ) ) as Hashtable;

			// Both fields are stored as Base64 of UTF-8 text; a missing key yields null, which
			// Convert.FromBase64String rejects by throwing.
			userId = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)l_accountData["userId"]));
			userName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)l_accountData["userName"]));

			Debug.Log(" -- upgrade --" + m_game.user.socialId + ", " + userId + ", " + userName);

			Hashtable l_dataObj = new Hashtable();
			l_dataObj["guestAccountId"] = m_game.platform.platformUser.uid;
			l_dataObj["normalAccountId"] = userId;
			l_dataObj["normalAccountName"] = userName;

			m_game.platform.upgradeAccount( new CallableDelegate( new System.Action<string>( upgradeCallback ) ), new CallableDelegate( new System.Action( noUpgradeCallback ) ), l_dataObj );
		}
	}
	
	public virtual void upgradeCallback( string jsonString )
	{
		bool l_isWebLogined = true;

		WebViewHelper.RemoveWebView();

		Debug.Log(" -- upgrade callback -- " + jsonString);

		Hashtable l_upgradeData = MiniJSON.MiniJSON.jsonDecode( jsonString ) as Hashtable;

		Hashtable l_upgradePlayer = l_upgradeData["jsonResponse"] as Hashtable;
		
		// The jsonResponse.response value decides the outcome: true links the account on the user,
		// and anything else deletes the saved file, so the next setupDisplay finds no name.
		bool l_responseResult = System.Convert.ToBoolean( l_upgradePlayer["response"] );

		if ( l_responseResult == l_isWebLogined )
		{
			m_game.user.socialId = userId;
			m_game.user.socialName = userName;
			m_game.user.isGuest = false;
		}
		else
		{
			File.Delete(m_game.account_file_path);
		}

		setupDisplay();
	}
	
	public virtual void noUpgradeCallback()
	{
	}

	private void setupLocal()
	{		
		m_notLoginIcon = this.getView( "notLoginIcon" ) as UIImage;
		m_guestPlsLbl = this.getView( "guestPlsLbl" ) as UILabel;
		m_loginBtn = this.getView( "loginBtn" ) as UIButton;

		m_haveLoginIcon = this.getView( "haveLoginIcon" ) as UIImage;
		m_platformAccountLbl = this.getView( "platformAccountLbl" ) as UILabel;
		m_qyhLbl = this.getView( "qyhLbl" ) as UILabel;
		m_accounthLbl = this.getView( "accounthLbl" ) as UILabel;

		// Wiping callbacks before adding keeps exactly one click handler on the login button.
		m_loginBtn.wipeCallbacks();
		m_loginBtn.addClickCallback( new CallableDelegate( new System.Action( openWebView ) ) );
	}

	private void setupDisplay()
	{ 
		bool l_isGuest = m_game.user.isGuest;

		// This is null when no account file exists, and in that case the account label gets an
		// empty name.
		Hashtable l_accountData = File.Exists( m_game.account_file_path ) ? MiniJSON.MiniJSON.jsonDecode( File.ReadAllText( m_game.account_file_path  ) ) as Hashtable : null; 

		string l_playerName = string.Empty;

		// The guest widgets and the logged-in widgets are toggled as two opposite groups by the
		// same flag, so only one group is ever visible.
		m_notLoginIcon.visible = l_isGuest;
		m_guestPlsLbl.visible = l_isGuest;
		m_loginBtn.visible = l_isGuest;

		m_haveLoginIcon.visible = !l_isGuest;
		m_platformAccountLbl.visible = !l_isGuest;
		m_qyhLbl.visible = !l_isGuest;
		m_accounthLbl.visible = !l_isGuest;

		if ( l_accountData != null )
			l_playerName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)l_accountData["userName"]));
		m_accounthLbl.text = !l_isGuest ? l_playerName : string.Empty;
	}

	private void openWebView()
	{
		WebViewHelper.LoginGamePortal();
	}
	
	public override void dispose()
	{
		base.dispose();
		
		m_notLoginIcon = null;
		m_guestPlsLbl = null;
		m_loginBtn = null;
		
		m_haveLoginIcon = null;
		m_platformAccountLbl = null;
		m_qyhLbl = null;
		m_accounthLbl = null;
	}
}
