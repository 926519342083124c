/*
 * Drives the pre-game splash screen: it loads a server list, lets the player pick a server and log
 * in as a guest or through a channel-specific portal, and then shows the loading meter until a tap
 * moves the game to the main menu. The constructor parses the layout, requests the server list and
 * wires views. serverCallback fills the list and picks a default server. loginAppServer hands the
 * chosen identity to m_game.platform. From then on update() polls flags that GameMain and the
 * login plugins set, and reacts to login and logout results, errors and loading progress. The
 * account lives in a JSON file of Base64 fields, and the last chosen serverId is kept in a
 * separate config file.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;
using MiniJSON;
using System.IO;		//需要引入以保存成檔案

/// <summary>
/// Splash UI container that owns the login state (userId, userName, token, isGuest) and the
/// selected server entry. Every view it uses is looked up by name from the "UIData/Splash" layout.
/// </summary>
[System.Serializable]
public class SplashScreen : UIContainer {
    /// <summary>
    /// Upper bound for random hint indices; getNewHintIndex draws a value from Ceil(Random.value *
    /// 67).
    /// </summary>
    private int HINT_NUMBER = 67;
    private float m_lastTime;
    private int m_hintIndex;
    /// <summary>
    /// Decoded loadingHints JSON, keyed by hint index as a string; each value is the minimum user
    /// level needed to show that hint.
    /// </summary>
    private System.Collections.Hashtable m_hintLevels;
    private UILabel m_hints;
    private GameMain m_game;
    private UIMeterFill m_meter;
    private UIImage m_touch;
    private UIImage m_meterOut;
    private UILabel m_version;
    private UILabel m_currentServerLabel;
    private UILabel m_currentServerNoLabel;
    private UILabel m_currentServerStatusLabel;
    private UIButton m_currentServerBtn;
    private UIContainer m_currentServerView;
    private UIButton m_loginBtn;
    private UILabel m_loginLbl;
    private UIContainer m_serverListView;
    private UISwipeListVertical m_serverList;
    private UIButton m_serverListBack;
    /// <summary>
    /// Entry from the server list that login, version checks and environment setup currently use;
    /// null until a server is chosen.
    /// </summary>
    private System.Collections.Hashtable m_currentServerData;
    /// <summary>
    /// Raw "gameServerList" array from the last server-list response; every server lookup walks
    /// this list.
    /// </summary>
    private object m_serverListData;
    private UIContainer m_accountView;
    private UILabel m_accountLbl;
    private UIImage m_accountBg;
    private UIButton m_logoutBtn;
    private UIButton m_gpBtn;
    private string userId;
    private string userName;
    private string token;
    private bool isGuest = true;
    /// <summary>
    /// Time.time when the loading meter first reaches 100; the update check sets it only once,
    /// since any later value is already above zero.
    /// </summary>
    private int m_timecount;
    /// <summary>
    /// Time.time when loginAppServer finished, recorded alongside the analytics start.
    /// </summary>
    private float m_startTime;
    private float m_endTime;
    private string m_latestVersion;
    private string m_supportVersion;
    private string m_itunesURL;
    /// <summary>
    /// The m_AE_* flags each let one install-step analytics event fire at most once per splash
    /// instance, and only on a first install.
    /// </summary>
    private bool m_AE_logo = true;
    private bool m_AE_showenter = true;
    private bool m_AE_enter = true;
    private bool m_AE_loaded = true;
    private bool m_AE_tsts = true;
    private string BMTEST_PATH = "Data/bmTestServer";

	public SplashScreen(GameMain p_game) : base(true)
    {
		// The layout has to be parsed before _setupLocal and the server callbacks, since they
		// fetch every view by name from it.
		this.m_game = p_game;
		
		// parse the layout file
		this.parseFile("UIData/Splash");
		
        this.getServerList();
		
		// Must load before _setupLocal, because _setupLocal calls getNewHintIndex, which reads
		// this table.
		this.m_hintLevels = MiniJSON.MiniJSON.jsonDecode((Resources.Load("Localization/loadingHints") as TextAsset).text) as Hashtable;

        this._setupLocal();

        if (m_game.firstInstalled && m_AE_logo)
        {
            try
            {
                // The flag is cleared before the call, so an event that throws is logged and not
                // retried.
                this.m_AE_logo = false;
                AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_LOGO"));
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
            }
        }
    }

    public override void update()
	{
        // Each frame handles at most one of the three login/logout result flags, in this priority
        // order; the error, hint and loading work runs only when none of them is set.
        var go = true;

        base.update();

        if (this.m_game.logoutAugDone == go)
        {
            // Second half of the lianyun logout: logoutGamePortal clears logoutAugDone and
            // finishes the local logout.
            this.logoutGamePortal();
        }
        else if (this.m_game.loginAugDone == go)
        {
            Debug.Log("Splash: login with PayAug");

            // The flag is reset first so the saved account is loaded only once per completed
            // login.
            this.m_game.loginAugDone = false;
            this.loadAccountAndSet();
        }
        else if (this.m_game.loginWithWebView == go)
        {
            Debug.Log("Splash: login with WebView");

            this.m_game.loginWithWebView = false;
            this.loadAccountAndSet();
        }
        else
        {
            if (m_game.socialError)							// check social login error flag
            {
                m_game.socialError = false;														// reset the flag
                // A failed social login offers a relogin, which logs out and then reopens the
                // portal.
                var error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_LOGINERROR"), Localization.getString("TXT_LABEL_TOKENTIMEOUT"));		// prepare the error popup
                error.setButtonText(Localization.getString("TXT_LABEL_RELOGIN"));
                error.addCloseFunction(new ActionCallback(reLogin));
                this.m_game.getUI().overLayer.addElement(error);							// show the error popup
            }

            if (m_game.connError)							// check connection error flag
            {
                m_game.connError = false;														// reset the flag
                var error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_CONNERROR"), Localization.getString("TXT_LABEL_SERVEROFF"));		// prepare the error popup
                error.setButtonText(Localization.getString("TXT_BUTTON_CLOSE"));
                // On a connection error, closing the popup hides the load bar and shows the server
                // selection again.
                error.addCloseFunction(new ActionCallback(changeToCurrView));
                this.m_game.getUI().overLayer.addElement(error);							// show the error popup
            }

            if (m_game.dbTimeout)
            {
                m_game.dbTimeout = false;
                // A database timeout simply retries the whole app-server login with the current
                // server and account.
                this.loginAppServer();
            }

            // Rotates the hint every 10 seconds. The label shows the index drawn last time, and a
            // new one is drawn for the next rotation.
            if ((Time.time - this.m_lastTime > 10.0f))
            {
                this.m_lastTime = Time.time;
                this.m_hints.text = Localization.getString("TXT_LOADHINT_" + this.m_hintIndex);
                this.getNewHintIndex();
            }

            if ((this.m_game.loading > 0))
                ((UIContainer)this.m_meter).visible = true;

            // At 100% loading, the load bar is swapped for the touch prompt, and any mouse or
            // touch release then switches the game to the main menu.
            if ((100 == this.m_game.loading))
            {
                if (m_game.firstInstalled && m_AE_loaded)
                {
                    try
                    {
                        this.m_AE_loaded = false;
                        AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_LOADED"));
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex);
                    }
                }

                // Runs every frame while loading stays at 100; switchToTouch(true) only sets
                // visibility, so repeating it has no further effect.
                this.switchToTouch(true);

                if ((Input.GetMouseButtonUp(0)))
                {

                    if (m_game.firstInstalled && m_AE_tsts)
                    {
                        try
                        {
                            this.m_AE_tsts = false;
                            AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_TSTS"));
                        }
                        catch (Exception ex)
                        {
                            Debug.Log(ex);
                        }
                    }

                    var gameScreen = this.m_game.gameController;
                    this.m_game.handleMessage(0, GameState.MAIN_MENU_STATE);
                    // Marks that the player has left the splash, so later login plugin results are
                    // not treated as splash logins.
                    this.m_game.inGameForPayAug = true;
                }

                if (null == this.m_endTime || !(this.m_endTime > 0))
                {
                    this.m_endTime = Time.time;
                }
            }
        }
	}
	
	private void _setupLocal()
    {
        // These casts assume the layout holds views with these exact names and types; a missing
        // view leaves a null field.
        this.m_meter = this.getView("meter") as UIMeterFill;
        this.m_touch = this.getView("touchInfo") as UIImage;
        this.m_meterOut = this.getView("loadBar") as UIImage;
        this.m_version = this.getView("version") as UILabel;

		this.setVersionLabel();
		
		this.getNewHintIndex();
		this.m_hints = this.getView("hints") as UILabel;
		this.m_hints.visible = false;
		this.m_hints.text = Localization.getString("TXT_LOADHINT_" + this.m_hintIndex);
        this.m_lastTime = Time.time;
        // Resets the shared loading value and hides the meter, load bar and touch prompt, so
        // loading progress shows only after login starts.
        this.m_game.loading = 0;
        this.m_meter.percent = 0;
        this.m_meterOut.visible = false;
        this.m_meter.visible = false;
        this.m_touch.visible = false;

        m_currentServerView = this.getView("currentServerView") as UIContainer;
        m_currentServerView.visible = false;

        m_loginBtn = this.getView("loginBtn") as UIButton;
        m_loginBtn.addClickCallback(new ActionCallback(loginAppServer));
        m_loginLbl = this.getView("loginLbl") as UILabel;

        m_serverListView = this.getView("serverListView") as UIContainer;
        m_serverListView.visible = false;

        m_accountView = this.getView("userinfoView") as UIContainer;
        m_accountLbl = this.getView("userinfoLbl") as UILabel;
        m_accountLbl.visible = false;
        m_accountBg = this.getView("userinfoBg") as UIImage;
        m_accountBg.visible = false;

        m_logoutBtn = this.getView("logoutBtn") as UIButton;
        m_logoutBtn.visible = false;
        m_logoutBtn.addClickCallback(new ActionCallback(logoutGamePortal));

        m_gpBtn = this.getView("gpBtn") as UIButton;
        m_gpBtn.addClickCallback(new ActionCallback(openWebView));
        m_gpBtn.visible = false;

        // With a saved account, AppStore and cps channels restore it at once, while lianyun asks
        // PayAug to log in again; other channels with a saved file do neither. Without a file, the
        // portal login button is shown.
        if (File.Exists(m_game.account_file_path))
        {
            if (Environment.getChannel() == "AppStore" || Environment.getChannelType() == "cps")
            {
                this.loadAccountAndSet();
            }
            else if (Environment.getChannelType() == "lianyun")
            {
                this.m_game.loginAug = true;

                PayAug.login();
            }
        }
        else
        {
            m_gpBtn.visible = true;
        }

        m_serverListBack = this.getView("serverlistBack") as UIButton;
        m_serverListBack.addClickCallback(new ActionCallback(closeServerList));
        m_serverListBack.visible = false;
        // Sets the dim backdrop behind the server list to alpha 0.75 straight away, with
        // zero-valued tween arguments.
        m_serverListBack.tweenTo(0, 0, new UnityScript.Lang.Array(new Hash[] { new Hash { { "target", TargetVar.alpha }, { "value", 0.75f } } }));
    }
    
    /// <summary>
    /// Inverse of saveAccountAsFile: it decodes each Base64 field back to UTF-8 text. It expects
    /// the account file to exist and to hold all four keys, then shows the welcome UI and closes
    /// the portal web view.
    /// </summary>
    private void loadAccountAndSet()
    {
        var data = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(m_game.account_file_path)) as System.Collections.Hashtable;

        userId = System.Text.Encoding.UTF8.GetString(
            System.Convert.FromBase64String((string)data["userId"]));
        userName = System.Text.Encoding.UTF8.GetString(
            System.Convert.FromBase64String((string)data["userName"]));
        token = System.Text.Encoding.UTF8.GetString(
            System.Convert.FromBase64String((string)data["token"]));
        isGuest = (bool)(data["isGuest"]);

        // The token is also given to GameMain so that social calls made later can use it.
        m_game.socialToken = this.token;
        
        m_accountLbl.text = Localization.getString("TXT_LABEL_WELCOMEBACK") + userName;
		
		m_accountLbl.visible = true;
        m_accountBg.visible = true;
        m_logoutBtn.visible = true;
        m_gpBtn.visible = false;

        WebViewHelper.RemoveWebView();
    }
    
    /// <summary>
    /// Starts a portal login for the current channel: a web view for cps, or PayAug for lianyun;
    /// other channels do nothing. It is ignored while a PayAug login is pending and loading has
    /// already begun.
    /// </summary>
    private void openWebView()
    {
        bool go = true;

        if (m_game.loginAug == go && m_game.loading > 0)
            return;

        if (Environment.getChannelType() == "cps")
        {
            WebViewHelper.LoginGamePortal();
        }
        else if (Environment.getChannelType() == "lianyun")
        {
            this.m_game.loginAug = true;

            PayAug.login();
        }
    }

    /// <summary>
    /// Login button handler. It needs m_currentServerData to be set, and it stops silently for a
    /// server with status 0 or after checkServerVersion has shown a version popup.
    /// </summary>
    private void loginAppServer()
    {
		bool @in = true;

        if (UnityBuiltins.parseInt(this.m_currentServerData["status"].ToString()) == 0)
            return;

        if (!this.checkServerVersion())
            return;

        if (m_game.firstInstalled && m_AE_enter)
        {
            try
            {
                this.m_AE_enter = false;
                AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_ENTERGAME"));
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
            }
        }

        // Guest path. On lianyun the guest is sent to PayAug login and this call ends; PayAug's
        // result comes back through update(). Elsewhere a guest without an id gets the device id,
        // the name "Guest" and an empty token, and these are saved to the account file.
        if (@in == this.isGuest)
        {
            if (Environment.getChannelType() == "lianyun")
            {
                this.m_game.loginAug = true;

                PayAug.login();

                return;
            }
            
            if (string.IsNullOrEmpty(userId))
            {
                userId = m_game.UNIQUE_DEVICE_ID;
                userName = "Guest";
                token = "";
                this.isGuest = true;

                //處理使用者資料
                this.saveAccountAsFile();
            }
            m_game.platform.initializeUser();

            m_game.platform.platformUser.uid = userId;
            m_game.platform.platformUser.nickname = userName;
            m_game.platform.platformUser.isGuest = true;
            m_game.platform.isCalled = true;
        }
        else if (!this.isGuest && !string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(token))
        {
            m_game.platform.initializeUser();

            m_game.platform.platformUser.uid = userId;
            m_game.platform.platformUser.nickname = userName;
            m_game.platform.platformUser.token = token;
            m_game.platform.platformUser.isGuest = false;
            m_game.platform.isCalled = true;
        }
		
        // Switches the UI from server selection to loading and tweens the account panel to Y -100;
        // changeToCurrView moves it back to Y 15.
        this.m_currentServerView.visible = false;
        this.m_meterOut.visible = true;
        this.m_hints.visible = true;

        var tw = this.m_accountView;
        var to = 0.75f;
        var dy = 0.25f;
        var te = new Hash { { "target", TargetVar.Y }, { "value", -100 } };
        tw.tweenTo(to, dy, new UnityScript.Lang.Array(new Hash[] { te }));

        Hashtable configData = null;
        // Read-modify-write keeps any other keys already in the config file and only replaces
        // serverId, which loadLastServer reads on the next start.
        if (File.Exists(m_game.config_file_path))
            configData = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(m_game.config_file_path)) as Hashtable;
        else
            configData = new Hashtable();

        configData["serverId"] = this.m_currentServerData["serverId"];
        File.WriteAllText(m_game.config_file_path, MiniJSON.MiniJSON.jsonEncode(configData));

        //Analytic
        m_startTime = Time.time;
        m_game.analyticStart(userId);
	}
	
	/// <summary>
	/// Returns false and shows popup 41 when the client version lies outside the server's
	/// [minVersion, maxVersion]. The check is skipped unless both bounds are present. Example:
	/// client "1.2" against min "1.3" gives -1, so the low-version message with a no-op callback
	/// appears.
	/// </summary>
	private bool checkServerVersion()
    {
        var minVer = this.m_currentServerData["minVersion"] as string;
        var maxVer = this.m_currentServerData["maxVersion"] as string;
        InfoPopup message = null;

        Debug.Log("version " + Environment.getVersion());

        if (minVer != null && maxVer != null)
        {
            var resultMin = this.compareVersion(Environment.getVersion(), minVer);
            if (resultMin < 0)
            {
                message = this.m_game.getUI().showScreenOver(41) as InfoPopup;
                message.setContent(Localization.getString("TXT_VERSION_LOW"));
                message.showIcon(false);
                message.addCallback(new ActionCallback(delegate { }));
                return false;
            }

            var resultMax = this.compareVersion(Environment.getVersion(), maxVer);
            // A client newer than the server's maximum gets a popup whose callback calls
            // changeServer, which requests the bm test server list.
            if (resultMax > 0)
            {
                message = this.m_game.getUI().showScreenOver(41) as InfoPopup;
                message.setContent(Localization.getString("TXT_VERSION_HIGH"));
                message.showIcon(false);
                message.addCallback(new ActionCallback(changeServer));
                return false;
            }
        }

        return true;
	}
	
	/// <summary>
	/// Requests the bm test server list for this device type; the reply comes to
	/// bmTestserverCallback.
	/// </summary>
	private void changeServer()
	{
		var paramsHash = new Hashtable();
        paramsHash["device"] = Environment.getDeviceType();
		ServiceLayer.getService().getBmTestServer(paramsHash, new StringCallback(bmTestserverCallback));
	}

    public virtual void bmTestserverCallback(string jsonCode)
    {
        // An empty or null reply shows a network error whose close falls back to the regular
        // server list, not the bm test one.
        if (jsonCode == null || jsonCode == string.Empty)
        {
            ErrorPopup error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_BADNETWORK"), Localization.getString("TXT_LABEL_CANNOTCONECT"));		// prepare the error popup
            error.addCloseFunction(new ActionCallback(getServerList));
            this.m_game.getUI().overLayer.addElement(error);							// show the error popup
        }
        else
        {
            var data = MiniJSON.MiniJSON.jsonDecode(jsonCode) as Hashtable;
            var response = data["jsonResponse"] as Hashtable;
            var code = Convert.ToInt32(response["statusCode"]);

            // A non-zero statusCode also falls back to requesting the regular server list.
            if (code != 0)
            {
                this.getServerList();
                return;
            }

            var content = response["response"] as Hashtable;

            //serverList
            m_serverListData = content["gameServerList"];
            m_serverList = this.getView("serverList") as UISwipeListVertical;
            // Replaces the list contents with the bm test servers, then resets and redraws the
            // list widget so that rows from the previous list are rebuilt.
            m_serverList.data = (UnityScript.Lang.Array)(m_serverListData as ArrayList);
            m_serverList.callback = new CallbackAdapter(serverListCallback);
            m_serverList.reset();
            m_serverList.draw();


            // Selects the first entry whose serverSubURL is "bmtest"; if there is none, the
            // previous selection stays. Each entry must have a serverSubURL value.
            foreach (Hashtable server in (IEnumerable)m_serverListData)
            {
                if ("bmtest" == server["serverSubURL"].ToString())
                {
                    m_currentServerData = server;
                    break;
                }
            }

            //login view
            this.showLoginView();
        }
    }

    /// <summary>
    /// Clears the saved login and returns to server selection. It does nothing once loading has
    /// begun. On lianyun the first call only starts PayAug.logout; update() calls this again when
    /// logoutAugDone is set, and that second pass clears the flag and finishes the local logout.
    /// </summary>
    private void logoutGamePortal()
    {
        if (this.m_game.loading > 0)
            return;

        if (Environment.getChannelType() == "lianyun")
        {
            if (!this.m_game.logoutAugDone)
            {
                PayAug.logout();

                return;
            }
            else
            {
                this.m_game.logoutAugDone = false;
            }
        }

        this.userId = null;
        this.userName = null;
        this.token = null;
        this.isGuest = true;
        // Deleting the account file means the next start shows the portal button instead of
        // restoring this account.
        File.Delete(m_game.account_file_path);

        this.m_game.loginWithWebView = false;
        this.changeToCurrView();
	}

    /// <summary>
    /// A visible load bar means login had started, so the server view and account panel position
    /// are restored. The welcome UI is hidden and the portal button shown in every case.
    /// </summary>
    private void changeToCurrView()
    {
        if ((this.m_meterOut.visible))
        {
            this.m_meterOut.visible = false;
            this.m_currentServerView.visible = true;

            //讓AccountView看到server
            this.m_accountView.tweenTo(0, 0, new UnityScript.Lang.Array(new Hash[] { new Hash { { "target", TargetVar.Y }, { "value", 15 } } }));
        }

        this.m_hints.visible = false;
        this.m_accountLbl.visible = false;
        this.m_accountBg.visible = false;
        this.m_logoutBtn.visible = false;
        this.m_gpBtn.visible = true;
    }

    /// <summary>
    /// Stores each string field as Base64 of its UTF-8 bytes, for example "Guest" becomes
    /// "R3Vlc3Q=", and stores isGuest as a plain boolean. It expects userId, userName and token to
    /// be non-null.
    /// </summary>
    private void saveAccountAsFile()
    {
        var userIdBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userId));
        var userNameBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userName));
        var tokenBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token));
        var accountData = new Hashtable();
        accountData["userId"] = userIdBase64;
        accountData["userName"] = userNameBase64;
        accountData["token"] = tokenBase64;
        accountData["isGuest"] = isGuest;
        string accountJson = MiniJSON.MiniJSON.jsonEncode(accountData);
        File.WriteAllText(m_game.account_file_path, accountJson);
    }
    
    /// <summary>
    /// Logs out first so that the saved account and file are cleared before a fresh portal login
    /// starts.
    /// </summary>
    private void reLogin()
    {
        this.logoutGamePortal();
        this.openWebView();
    }
    
    /// <summary>
    /// Requests the regular server list for this device type. It is used at startup, from error
    /// popups and after a non-zero status, and its reply always goes to serverCallback.
    /// </summary>
    private void getServerList()
	{
		var paramsHash = new Hashtable();
        paramsHash["device"] = Environment.getDeviceType();
		ServiceLayer.getService().getServerList(paramsHash, new StringCallback(serverCallback));
	}
	
	private void serverCallback(string jsonCode)
	{
        // An empty or null reply shows a network error whose close requests the list again.
        if (jsonCode == null || jsonCode == string.Empty)
        {
            ErrorPopup error = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_BADNETWORK"), Localization.getString("TXT_LABEL_CANNOTCONECT"));		// prepare the error popup
            error.addCloseFunction(new ActionCallback(getServerList));
            this.m_game.getUI().overLayer.addElement(error);							// show the error popup
        }
		else
		{
			var data = MiniJSON.MiniJSON.jsonDecode(jsonCode) as Hashtable;
			var response = data["jsonResponse"] as Hashtable;
			var code = Convert.ToInt32(response["statusCode"]);
			
			// A non-zero statusCode requests the list again immediately, with no delay or retry
			// count.
			if (code != 0)
			{
				this.getServerList();
				return;
			}
			
			var content = response["response"] as Hashtable;
            
            //serverList
            m_serverListData = content["gameServerList"];
            
            //url setting
            var urlSettingList = (UnityScript.Lang.Array)(content["urlSettingList"] as ArrayList);
            // Maps known urlName entries onto global endpoints, the platform app key and the
            // version strings; names not listed here are ignored.
            foreach (Hashtable urlSetting in urlSettingList)
            {
                var urlName = urlSetting["urlName"].ToString();
                
                if (urlName == "GP_API")
                {
                    GameServerPath.AUG_HOME = urlSetting["urlPath"].ToString();
                }
                else if (urlName == "GP_LOGIN")
                {
                    WebViewHelper.loginURL = urlSetting["urlPath"].ToString();
                }
                else if (urlName == "GP_APPKEY")
                {
                    m_game.platform.appkey = urlSetting["urlPath"].ToString();
                }
                else if (urlName == "LATEST_VERSION")
                {
                    m_latestVersion = urlSetting["urlPath"].ToString();
                }
                else if (urlName == "SUPPORT_VERSION")
                {
                    m_supportVersion = urlSetting["urlPath"].ToString();
                }
                else if (urlName == "ITUNES_URL")
                {
                    m_itunesURL = urlSetting["urlPath"].ToString();
                }
            }
            
            //current serverId
            this.loadLastServer();
			
			//apply data to list
			m_serverList = this.getView("serverList") as UISwipeListVertical;
			m_serverList.data = (UnityScript.Lang.Array)(m_serverListData as ArrayList);
			m_serverList.callback = new CallbackAdapter(serverListCallback);
			m_serverList.draw();
		 
			//login view
			this.showLoginView();
            this.checkClientVersion();
            
            if (m_game.firstInstalled && m_AE_showenter)
            {
                try
                {
                    this.m_AE_showenter = false;
                    AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_SHOWENTER"));
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
            }
        }
    }
    
    /// <summary>
    /// Shows the selected-server panel and fills its labels. When no server is selected yet, it
    /// passes an empty string, and getCurrentServerInfo then falls back to the first server in the
    /// list.
    /// </summary>
    private void showLoginView()
    {
        this.m_currentServerView.visible = true;
		
		//server button
        this.m_currentServerBtn = this.getView("currentServerBtn") as UIButton;
        this.m_currentServerBtn.addClickCallback(new ActionCallback(selectServer));
		
        //server info
        this.m_currentServerLabel = this.getView("currentServerLbl") as UILabel;
        this.m_currentServerStatusLabel = this.getView("currentServerStatusLbl") as UILabel;
        this.m_currentServerNoLabel = this.getView("currentServerNoLbl") as UILabel;
        this.getCurrentServerInfo(this.m_currentServerData != null? m_currentServerData["serverName"] as string:string.Empty);
    }
    
    /// <summary>
    /// Restores the last used server from the config file, with id 0 when none is saved. Every
    /// entry whose status is not 0 becomes current in turn, and the loop stops early at a match.
    /// Example: entries (id3 status1, id5 status0, id7 status2) with saved id 5 end on id7, while
    /// saved id 3 ends on id3. If all statuses are 0, the selection is left unchanged.
    /// </summary>
    private void loadLastServer()
    {
        var id = 0;
        if (File.Exists(m_game.config_file_path))
        {
            var config = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(m_game.config_file_path)) as Hashtable;

            if (config["serverId"] != null)
                id = UnityBuiltins.parseInt(config["serverId"].ToString());
        }

        foreach (Hashtable @var in (IEnumerable)m_serverListData)
        {
            if (UnityBuiltins.parseInt(@var["status"].ToString()) != 0)
            {
                this.m_currentServerData = @var as Hashtable;

                if (Convert.ToInt32(@var["serverId"]) == id)
                    return;
            }
        }
    }
    
	/// <summary>
	/// When the reported latest version is newer than the client, it offers an update on the error
	/// layer; closing that popup runs updateCallBack.
	/// </summary>
	private void checkClientVersion()
	{
        var view = this;
		if (m_latestVersion != null && !m_latestVersion.Equals(string.Empty))
		{
			var result = view.compareVersion(Environment.getVersion(), m_latestVersion);
			if (result < 0)
			{
				ErrorPopup warning = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_NEWVERSION"), Localization.getString("TXT_LABEL_CLIENTCANUPDATE"), true);
				warning.setButtonText(Localization.getString("TXT_LABEL_UPDATENOW"));					// prepare the error popup
				warning.showIcon(false);
				warning.addCloseFunction(new ActionCallback(updateCallBack));
				this.m_game.getUI().errorLayer.addElement(warning);							// show the error popup
			}
		}
	}

	/// <summary>
	/// Quits only when the client is older than the minimum supported version, and otherwise lets
	/// play continue. Example: client 1.0, latest 1.2, support 1.1 leads to a quit; with support
	/// 1.0 the game goes on.
	/// </summary>
	private void updateCallBack()
	{
		var view = this;
		if (m_supportVersion != null && !m_supportVersion.Equals(string.Empty))
		{
			var result = view.compareVersion(Environment.getVersion(), m_supportVersion);
			if (result < 0) m_game.quitGame();
		}
	}
	
    /// <summary>
    /// Compares dot-separated versions numerically, segment by segment, and treats missing segments
    /// as 0, returning -1, 0 or 1. Example: "1.10" against "1.9" gives 1 because 10 &gt; 9, while
    /// "1.2" against "1.2.0" gives 0.
    /// </summary>
    private int compareVersion(string ver1, string ver2)
    {
        var vc1 = ver1.Split(".".ToCharArray());
        var vc2 = ver2.Split(".".ToCharArray());

        for (var i = 0; i < Math.Max(vc1.Length, vc2.Length); i++)
        {
            var n1 = i < vc1.Length ? UnityBuiltins.parseInt(vc1[i]) : 0;
            var n2 = i < vc2.Length ? UnityBuiltins.parseInt(vc2[i]) : 0;

            if (n1 < n2)
                return -1;

            if (n1 > n2)
                return 1;
        }

        return 0;
    }
	
	/// <summary>
	/// Opens the server list over the selected-server panel; closeServerList reverses these three
	/// visibility changes.
	/// </summary>
	private void selectServer()
	{
        m_serverListBack.visible = true;
        this.m_currentServerView.visible = false;
		this.m_serverListView.visible = true;
	}
	
	private void closeServerList()
	{
        m_serverListBack.visible = false;
        this.m_serverListView.visible = false;
		this.m_currentServerView.visible = true;
	}
	
	/// <summary>
	/// Row views are named "&lt;name&gt;.&lt;set&gt;,&lt;point&gt;". The server id is written to a
	/// hidden label in the row so that serverClick can read it back from the button's name.
	/// </summary>
	private void serverListCallback(object p_data, int p_set, int p_point)		// handle the event when an item is shown in the list
	{
        var serverNameLabel = (m_serverList.getView("serverNameLbl" + "." + p_set + "," + p_point)) as UILabel;
        var server = p_data as Hashtable;
		serverNameLabel.text = server["serverName"] as String;
		
		var idChild = (m_serverList.getView("serverId" + "." + p_set + "," + p_point)) as UILabel;
        idChild.visible = false;
        idChild.text = server["serverId"].ToString();

        var status = Convert.ToInt32(server["status"]);
        var serverStatusLabel = (m_serverList.getView("serverStatusLbl" + "." + p_set + "," + p_point)) as UILabel;
        serverStatusLabel.text = server["description"] as string;
        
        var serverNoLabel = (m_serverList.getView("serverNoLbl" + "." + p_set + "," + p_point)) as UILabel;
        serverNoLabel.text = this.transServerNo(server["serverId"].ToString());

        // enable or disable the element here
        var serverNameButton = (m_serverList.getView("serverNameBtn" + "." + p_set + "," + p_point)) as UIButton;
        // Status 0 rows lose their click callbacks and take the muted color. Status 1 and 2 rows
        // become clickable with their own colors, and setLowColor may then disable them again. Any
        // other status leaves the button as it was.
        if (status == 0)
        {
            serverNameButton.wipeCallbacks();
            serverNoLabel.color = ColorUtility.HexToRGB("0x747576");
            serverNameLabel.color = ColorUtility.HexToRGB("0x747576");
            serverStatusLabel.color = ColorUtility.HexToRGB("0x747576");
        }
        else if (status == 1)
        {
            serverNameButton.addClickCallback(new ButtonCallable(serverClick));
            serverNoLabel.color = ColorUtility.HexToRGB("0x00e646");
            serverNameLabel.color = ColorUtility.HexToRGB("0x00e646");
            serverStatusLabel.color = ColorUtility.HexToRGB("0x00e646");
            setLowColor(server, serverNameButton, serverNoLabel, serverNameLabel, serverStatusLabel);
        }
        else if (status == 2)
        {
            serverNameButton.addClickCallback(new ButtonCallable(serverClick));
            serverNoLabel.color = ColorUtility.HexToRGB("0xe50012");
            serverNameLabel.color = ColorUtility.HexToRGB("0xe50012");
            serverStatusLabel.color = ColorUtility.HexToRGB("0xe50012");
            setLowColor(server, serverNameButton, serverNoLabel, serverNameLabel, serverStatusLabel);
        }
	}
	
	/// <summary>
	/// Disables a row and gives it the status-0 color when the client is below that server's
	/// minVersion. Only the lower bound is checked here, and only when both bounds are present.
	/// </summary>
	private void setLowColor(Hashtable p_server, UIButton p_serverButton, UILabel p_serverNoLbl, UILabel p_serverLabel, UILabel p_serverStatusLabel)
	{
        var view = this;
		var minVer = p_server["minVersion"] as String;
        var maxVer = p_server["maxVersion"] as String;
        if (minVer != null && maxVer != null)
        {
            var resultMin = view.compareVersion(Environment.getVersion(), minVer);
            if (resultMin < 0)
			{
				p_serverButton.wipeCallbacks();
				p_serverNoLbl.color = ColorUtility.HexToRGB("0x747576");
				p_serverLabel.color = ColorUtility.HexToRGB("0x747576");
				p_serverStatusLabel.color = ColorUtility.HexToRGB("0x747576");
			}
		}
	}
	
	/// <summary>
	/// Builds the localized server number from a prefix, a per-id string and a suffix; serverId
	/// "3", for example, uses TXT_NUMBER_3.
	/// </summary>
	private string transServerNo(string serverId)
	{
		var first = Localization.getString("TXT_LABEL_SERVERNO1");
		var second = Localization.getString("TXT_NUMBER_" + serverId);
		var third = Localization.getString("TXT_LABEL_SERVERNO2");
		return first + second + third;
	}
	
	/// <summary>
	/// Finds the row's hidden id label by renaming the button, for example "serverNameBtn.0,2"
	/// becomes "serverId.0,2", and then selects that server.
	/// </summary>
	private void serverClick(UIButton p_button)
	{
        var view = this;
		var getTxt = p_button.name.ToString().Replace("NameBtn", "Id");
		var lbl = (UILabel)this.getView(getTxt);
		var id = lbl.text;
		view.getCurrentServerInfo(id);
	}
	
	/// <summary>
	/// Selects the server whose serverId matches, or the first entry when nothing is selected yet.
	/// If no entry matches, the previous selection is kept. It then styles the panel and pushes the
	/// server's settings into global state.
	/// </summary>
	private void getCurrentServerInfo(string serverId)
	{
        var view = this;
        var i = 0;
        foreach (Hashtable server in (IEnumerable)m_serverListData)
        {
            ++i;
            if (serverId == server["serverId"].ToString() || m_currentServerData == null)
			{
                m_currentServerData = server;
				break;
			}
		}
		
		this.m_currentServerLabel.text = m_currentServerData["serverName"] as string;
        this.m_currentServerNoLabel.text = view.transServerNo(m_currentServerData["serverId"].ToString());
        this.m_currentServerStatusLabel.text = (m_currentServerData["description"]) as String;
        var status = Convert.ToInt32(m_currentServerData["status"]);
        
		// Status 0 greys the login label, which matches loginAppServer refusing servers with
		// status 0.
		if (status == 0)
		{
			m_currentServerLabel.color = ColorUtility.HexToRGB("0x747576");
			m_currentServerNoLabel.color = ColorUtility.HexToRGB("0x747576");
			m_currentServerStatusLabel.color = ColorUtility.HexToRGB("0x747576");
			m_loginLbl.color = Color.gray;
		}
		else if (status == 1)
		{
			m_currentServerLabel.color = ColorUtility.HexToRGB("0x00e646");
			m_currentServerNoLabel.color = ColorUtility.HexToRGB("0x00e646");
			m_currentServerStatusLabel.color = ColorUtility.HexToRGB("0x00e646");
			m_loginLbl.color = Color.white;
		}
		else if (status == 2)
		{
			m_currentServerLabel.color = ColorUtility.HexToRGB("0xe50012");
			m_currentServerNoLabel.color = ColorUtility.HexToRGB("0xe50012");
			m_currentServerStatusLabel.color = ColorUtility.HexToRGB("0xe50012");
			m_loginLbl.color = Color.white;
		}

        // SERVER_SUB_URL changes only when the entry has a non-empty value, so an empty value
        // keeps the earlier setting.
        if (null != m_currentServerData["serverSubURL"] && m_currentServerData["serverSubURL"].ToString().Length > 0)
            Environment.SERVER_SUB_URL = m_currentServerData["serverSubURL"].ToString();

        Environment.setHosts(m_currentServerData["serverURL"] as String);
        this.m_game.serverId = Convert.ToInt32(m_currentServerData["serverId"]);
        NativeCustomPopup.url = m_currentServerData["noticeURL"] as String;
        Debug.Log("============== NativeCustomPopup.url  " + NativeCustomPopup.url);
        this.m_serverListView.visible = false;
		this.m_currentServerView.visible = true;
		this.m_serverListBack.visible = false;

		//server ios payment setting
		if (null != m_currentServerData["payment"])
		{
			var p = (UnityBuiltins.parseInt(m_currentServerData["payment"].ToString()) == 1)? 1: 0;
			Environment.RMB_PURCHASE = (p == 1)? true: false;
		}
    }
	
	private void setVersionLabel() {
		this.m_version.text = Environment.getVersion();
	}
	
	public override void render()
	{
		base.render();
		// Maps the 0–100 loading value to a fill fraction, so 45 tweens the meter toward 0.45.
		this.m_meter.tweenFillTo(this.m_game.loading * 0.01f, 0.25f);
	}
	
	/// <summary>
	/// Draws random hint indices until one's required level is at or below the current user's
	/// level. It expects m_game and its user to be set, and it expects loadingHints to have an
	/// entry for every index it can draw.
	/// </summary>
	private void getNewHintIndex()
	{
        var view = this;
		var ind = (int)Mathf.Ceil(UnityEngine.Random.value * HINT_NUMBER);
		var lv = UnityBuiltins.parseInt(this.m_hintLevels[string.Empty + ind].ToString());
		if ((null != m_game) && (null != (User)m_game.user) && (((User)m_game.user).level >= lv))
		{
			this.m_hintIndex = ind;
		}
		else view.getNewHintIndex();
	}
	
	/// <summary>
	/// Only a true argument does anything: it shows the touch prompt and hides the load bar.
	/// </summary>
	private void switchToTouch(bool p_loaded)
	{
		if (p_loaded)
		{
			this.m_touch.visible = true;
			this.m_meterOut.visible = false;
		}
	}

    public override void dispose()
    {
        // Disposes the base container first and then drops this screen's references. The hint
        // table is also cleared.
        base.dispose(true, true);

        m_game = null;
        m_meter = null;
        m_touch = null;
        m_meterOut = null;
        m_version = null;
        if (null != m_hintLevels) m_hintLevels.Clear();
        m_hintLevels = null;

        m_currentServerLabel = null;
        m_currentServerNoLabel = null;
        m_currentServerBtn = null;
        m_currentServerView = null;
        m_serverListView = null;
        m_serverList = null;
        m_currentServerData = null;
        m_serverListData = null;
        m_accountView = null;
    }
}
