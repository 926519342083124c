/*
 * Logs the player into the game server once the platform has supplied a user, then starts the
 * post-login loading chain. On entry it either runs the unload states and comes back here while
 * the 3D root is still loaded, or initialises the game and caches its user and platform. Each
 * update sends a login request when the platform's isCalled flag is set, on the guest or full
 * path, and turns failures into error popups whose close actions return to the splash screen or
 * retry authorisation. onFinish clears m_connError on success or drops m_call on failure, and
 * update moves on only when m_connError is false and m_call reports status 1.
 */
using System;
using System.Collections;
using Boo.Lang;
using MiniJSON;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GameAuthorizingState : GameState
{
	/// <summary>
	/// On success loading is set to LOADING_WEIGHT + LOADING_START, 3 + 0 = 3.
	/// </summary>
	[System.NonSerialized]
	static private int LOADING_WEIGHT = 3;
	[System.NonSerialized]
	static private int LOADING_START = 0;
	
	private Game m_game;

	private bool m_error;
	/// <summary>
	/// Starts true and is cleared only by a status 0 login response, so update cannot leave this
	/// state before the server has accepted the user.
	/// </summary>
	private bool m_connError;
	/// <summary>
	/// Set when the server answers with status 110; while set, both login methods return at once
	/// and update shows the no-new-user popup until toSplash clears it.
	/// </summary>
	private bool m_noNewUser;
	/// <summary>
	/// Keeps the no-new-user popup from being added again on every update.
	/// </summary>
	private bool m_noNewUserPopup;
	private HttpRequest m_call;
	
	private UserV2 m_user;
	private BasePlatform m_platform;
	
	public GameAuthorizingState()
	{
		m_connError = true;
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);		
		
		m_call = null;

		Game game = p_gameController.game;
		// With the 3D root still loaded, the unload states run first and PRELOAD_ROSTER_STATE is
		// connected back to this state, so enter checks the root again afterwards.
		if(game.getRoot3D()!=null && game.getRoot3D().isLoaded())
		{
			p_gameController.connectState(UNLOAD3D_STATE, UNLOADASSETS_STATE);
			p_gameController.connectState(UNLOADASSETS_STATE, PRELOAD_ROSTER_STATE);
			p_gameController.connectState(PRELOAD_ROSTER_STATE, GAME_AUTHORIZING_STATE);
			p_gameController.changeState(UNLOAD3D_STATE);
		}
		else
		{
			// Only this branch caches the game, user and platform that update and the login
			// callbacks rely on.
			game.init();
			m_user = game.user;
			m_platform = game.platform;			
			m_game = game;
			
			m_error = false;
		}
	}
	
	/// <summary>
	/// Failure callback for platform authorisation: setting isCalled makes the next update send the
	/// server login again with the current platform user, and m_error makes update show the
	/// no-connection popup.
	/// </summary>
	public virtual void loginError(string p_error)
	{
		UnityEngine.Debug.Log(p_error);
		m_platform.isCalled = true;
		m_error = true;
	}

	public override void update(GameController p_gameController, int p_time)
	{
		// Nothing runs, not even base.update, until the platform has produced a user.
		if(m_platform.platformUser == null) return;
		
		// isCalled works as a one-shot trigger: both login methods clear it before sending, so
		// each time it is set one request goes out.
		if(m_platform.isCalled)
		{
			if (!m_platform.platformUser.isGuest)
				loginLocalServer(m_platform.platformUser);
			else { 
				loginAppServerAsGuest();
			}
		}

		// The platform's social error is moved onto the game and reset here so it is passed on
		// once.
		if(m_platform.socialError)
		{
			m_game.socialError = true;
			m_platform.socialError = false;
		}

		base.update(p_gameController, p_time);
		// The no-new-user popup wins over the connection popup on the update it is first shown;
		// closing it calls toSplash.
		if(m_noNewUser == true && !m_noNewUserPopup)
		{
			m_noNewUserPopup = true;

			ErrorPopup popup = new ErrorPopup(m_game, string.Empty, Localization.getString("TXT_LABEL_NONEWUSER"), true);
			m_game.getUI().errorLayer.addElement(popup);

			popup.addCloseFunction(new DelegateCallable(new Action(toSplash)));
		}
		else if(m_error)
		{
			// Cleared before building the popup so one popup appears per error; closing it calls
			// retry.
			m_error = false;

			string title = null;
			string statement = null;
			ErrorPopup popup = null;
			
			title = Localization.getString("TXT_TITLE_ERROR");
			statement = Localization.getString("TXT_ERROR_NOCONNECTION");
			popup = new ErrorPopup(m_game, title, statement, true);
			m_game.getUI().errorLayer.addElement(popup);

			popup.addCloseFunction(new DelegateCallable(new Action(retry)));
		}
		
		// Both checks matter: m_connError turns false only on success, while onFinish sets m_call
		// to null on an empty reply or a non-zero status.
		if(!m_connError && m_call != null && m_call.status == 1)
		{
			p_gameController.game.loading = LOADING_WEIGHT + LOADING_START;
			p_gameController.connectState(PRELOAD_ROSTER_STATE, GET_ACTIVITY);
			p_gameController.connectState(GET_ACTIVITY, GET_STATIC_DATA);
			p_gameController.changeState(PRELOAD_ROSTER_STATE);
		}
	}

	private void toSplash()
	{
		m_noNewUser = false;
		m_noNewUserPopup = false;
		// Clearing isCalled stops update from sending another login while the splash screen is
		// shown.
		m_platform.isCalled = false;
		m_game.getUI().showScreen(1);
	}
	
	private void retry()
	{
		// Authorises with the platform again; success goes to loginLocalServer and failure to
		// loginError, so a failed retry shows the popup once more.
		m_platform.initialAndAuthorize(new DelegateCallable(new Action<PlatformUser>(loginLocalServer)), new DelegateCallable(new Action<string>(loginError)));
	}
	
	public virtual void loginAppServerAsGuest() {
		// Sends the platform user's id and nickname with a fixed thumbnail URL, plus the build and
		// device details and the device token.
		if(m_noNewUser) return;

		Hashtable postData = new Hashtable();
		postData["facebookId"] =  m_platform.platformUser.uid;
		postData["facebookName"] = m_platform.platformUser.nickname;
		postData["thumbnailUrl"] = "http://www.avatar-host.example/ow_static/themes/portal2/images/no-avatar-big.png";
		postData["gameVersion"] = Environment.getVersion();
		postData["channel"] = Environment.getChannel();
		postData["deviceType"] = Environment.getDeviceType();
		postData["deviceMode"] = Environment.getDeviceMode();
		postData["isGuest"] = m_platform.platformUser.isGuest ? 1 : 0; 
		postData["token"] = m_game.deviceToken; 
		// Cleared before the request so the next update does not send a duplicate.
		m_platform.isCalled = false;
		m_call = ServiceLayer.getService().login(postData, new DelegateCallable(new Action<string>(onFinish)));
	}
	
	public virtual void loginWithLocalAccount() 
	{
		// Uses the same success and failure callbacks as retry, through the platform's
		// local-account login.
		m_platform.loginWithLocalAccount(new DelegateCallable(new Action<PlatformUser>(loginLocalServer)), new DelegateCallable(new Action<string>(loginError)));
	}

	public virtual void loginLocalServer(PlatformUser currentUser)
	{	
		// Copies the platform identity onto the cached user before building the same payload as
		// the guest path, but with the user's own thumbnail.
		if(m_noNewUser) return;

		m_user.socialId = currentUser.uid;
		m_user.socialName = currentUser.nickname;
		m_user.socialThumbnailUrl = currentUser.thumbnailUrl;
		m_user.isGuest    = currentUser.isGuest;

		UnityEngine.Debug.Log("Platform UserId and Nickname: " + m_user.socialId + " : " + m_user.socialName);
		Hashtable postData = new Hashtable();
		postData["facebookId"] = m_user.socialId;
		postData["facebookName"] =  m_user.socialName;
		postData["thumbnailUrl"] = m_user.socialThumbnailUrl;
		postData["isGuest"] = m_user.isGuest ? 1 : 0; 		
		postData["gameVersion"] = Environment.getVersion();
		postData["channel"] = Environment.getChannel();
		postData["deviceType"] = Environment.getDeviceType();
		postData["deviceMode"] = Environment.getDeviceMode();
		postData["token"] = m_game.deviceToken;
		m_platform.isCalled = false;

		m_call = ServiceLayer.getService().login(postData, new DelegateCallable(new Action<string>(onFinish)));
	}

	void onFinish(string jsonCode)
	{
		UnityEngine.Debug.Log(jsonCode);
		var decodedResult = MiniJSON.MiniJSON.jsonDecode(jsonCode) as Hashtable;
		// An empty or null reply sets the game's connError and drops m_call, so update never
		// advances on it.
		if(jsonCode == null || jsonCode == string.Empty)
		{
			m_game.connError = true;
			m_call = null;
		}
		else
		{
			var responseDic = decodedResult["jsonResponse"] as Hashtable;
			int statusCode = Convert.ToInt32(responseDic["statusCode"]);
			// Any non-zero status sets the game's dbTimeout and drops m_call; status 110 also
			// blocks further logins until toSplash runs.
			if(statusCode != 0)
			{
				if(statusCode == 110)
					m_noNewUser = true;
					
				m_game.dbTimeout = true;
				m_call = null;
			}
			else
			{
				// Status 0 loads the response into the cached user and clears m_connError, letting
				// update continue once m_call reports status 1.
				Hashtable response = responseDic["response"] as Hashtable;
				m_connError = false;
				m_user.assignVo(response);
			}
		}
	}
	
	void parsePreLvlUp(Hashtable p_hash){
		if(p_hash["lvInfoVo"] != null){
			Hashtable lvInfoVo=p_hash["lvInfoVo"] as Hashtable;
			Hashtable lvl_reward =lvInfoVo["teamLvUpReward"] as Hashtable;
			if (lvl_reward !=null) {
				lvl_reward["teamLv"]=lvInfoVo["teamLv"];
				m_game.user.lvlUpRewards=lvl_reward;
			} 
		}
	}

	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		// Only the user and pending call are released; m_game and m_platform stay, and enter
		// replaces them only when the 3D root is not loaded.
		m_user = null;
		m_call = null;
	}
}
