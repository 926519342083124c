/*
 * Acts as the root MonoBehaviour of the game: Awake builds the camera, UI, user, match,
 * controller, service and 3D root objects and registers its own method names with native helper
 * plugins, which later call back by name with the channel, version, server name, web-view,
 * text-input, payment and push results. Those callbacks fill Environment, cache login data to a
 * file under persistentDataPath and move GameController between states. Each frame Update advances
 * time, the controller and the service, runs the double-Escape quit flow and refills energy.
 * startLoading must run before any account cache is written, because it sets the file paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using Hashtable = System.Collections.Hashtable;
using UnityScript.Lang;

[System.Serializable]
public class GameMain : UnityEngine.MonoBehaviour
{
	// The message types handleMessage takes (STATE: change to the named state).
	public enum eInternalMessages { STATE }
	/// <summary>
	/// Created in Awake; every state change, from native callbacks, match buttons or handleMessage,
	/// goes through this controller.
	/// </summary>
	private GameController m_gameController;
	private CameraManager m_cameraManager;
	private UILayer m_uiLayer;
	private Match m_match;
	private BaseService m_service;
	private string m_error;
	private Root3D m_root3D;
	/// <summary>
	/// Shared user model: the login callbacks write its social fields, onCallFinish replaces its
	/// activity list, and Update refills its energy.
	/// </summary>
	private UserV2 m_user;
	private float m_loading;
	/// <summary>
	/// Fixed to 1 in Awake; startLoading reads it to choose which platform implementation to build.
	/// </summary>
	private int m_platformType;
	private BasePlatform m_platform;
	/// <summary>
	/// Set only by startInit and cleared only by Game(); it stops the one-time setup in
	/// startLoading and startInit from running again.
	/// </summary>
	private bool m_initialized;
	/// <summary>
	/// Called with one receipt string by onAppPurchasedFinished, and with three strings (outer
	/// trade number, trade number, signature, or three empty strings on user close) by
	/// webviewCallback, so whatever is assigned must accept both shapes.
	/// </summary>
	private Boo.Lang.ICallable m_appPurchaseCallback;
	/// <summary>
	/// Maps each stack-trace method prefix already reported to true, so logCallBack reports each
	/// distinct failing method once per run.
	/// </summary>
	private Hashtable errorMethodTable;
	public string UNIQUE_DEVICE_ID;
	/// <summary>
	/// Stays empty until startLoading sets it; augLoginCallback and webviewCallback write the
	/// cached login JSON to this path.
	/// </summary>
	public string account_file_path;
	public string config_file_path;
	public string fte_file_path;
	public bool loginWithWebView;
	public bool webViewIsClosed;
	public bool socialError;
	public bool connError;
	public bool dbTimeout;
	public string socialToken;
	public int giftCategory;
	public int serverId;
	public string deviceToken;
	public bool firstInstalled;
	public bool canDark;
	public bool inGameForPayAug;
	public bool loginAug;
	public bool loginAugDone;
	public bool logoutAugDone;
	/// <summary>
	/// Receives the raw message from augStartPayCallback; it must be assigned before a payment
	/// start reaches that callback.
	/// </summary>
	public Boo.Lang.ICallable payAugPurchaseCallback;
	/// <summary>
	/// These three hold the names of this object's methods that the payment SDK is told to call;
	/// they must match the method names exactly.
	/// </summary>
	private string PAYAUG_CB_LOGING;
	private string PAYAUG_CB_LOGOUT;
	private string PAYAUG_CB_STARTPAY;
	public bool purchaseDown_paojiao;
	[System.NonSerialized]
	private static UnityEngine.AndroidJavaObject pushYun;
	private YesNoPopup m_yesnoPopup;
	/// <summary>
	/// Counts Escape presses inside the quit-confirm window; a second press quits, and the timer or
	/// the popup closing resets it to 0.
	/// </summary>
	public int pressReturn;
	public bool isAddedQuit;
	/// <summary>
	/// Seconds left before the quit confirmation is dismissed on its own; set to 5 when the popup
	/// opens.
	/// </summary>
	public float mytimer;

	public GameMain()
	{
		errorMethodTable = new Hashtable();
		UNIQUE_DEVICE_ID = string.Empty;
		// Placeholder token until a native push registration callback replaces it.
		deviceToken = "editor";
		PAYAUG_CB_LOGING = "augLoginCallback";
		PAYAUG_CB_LOGOUT = "augLogoutCallback";
		PAYAUG_CB_STARTPAY = "augStartPayCallback";
	}
	static GameMain()
	{
	}
	public virtual  void onFailedToRegisteredForPushNotifications( string error)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition(" -- Failed To Register Push Notifications: -- ", (System.Object)error));
	}
	public virtual  void onRegisteredForPushNotifications( string token)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition(" -- Device token: -- ", (System.Object)token));
		// Stores the token for later use; onPushRegistered does the same for the other push path.
		deviceToken = token;
	}
	public virtual  void onAppPurchasedFinished( string receipt)
	{
		UnityEngine.Debug.Log((System.Object)" -- onAppPurchasedFinished: -- ");
		// Forwards the receipt as the only argument; m_appPurchaseCallback must already be set.
		m_appPurchaseCallback.Call(new System.Object[]{(System.Object)receipt});
	}
	public virtual  void onPushNotificationsReceived( string payload)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition(" -- Received payload: -- ", (System.Object)payload));
	}
	public virtual  void onLocationReceived( string result)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("Location", (System.Object)result));
		try
		{
			// Parse errors are caught and logged so that bad location text from native code cannot
			// break the message handler.
			GPS.parser(result);
		}
		catch (System.Exception exception)
		{
			UnityEngine.Debug.Log((System.Object)exception);
		}
	}
	public virtual  void onPushRegistered( string token)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition(" -- Device token: -- ", (System.Object)token));
		deviceToken = token;
	}
	public virtual  void registerChannel( string channel)
	{
		UnityEngine.Debug.Log((System.Object)"registerChannel");
		pushYun.Call("registerTag", new System.Object[]{(System.Object)channel});
	}
	public virtual  void getChannelCallback( string channel)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("Channel: ", (System.Object)channel));
		// Stores the channel first, because InitPushYun registers the push tag from
		// Environment.getChannel().
		Environment.setChannel(channel);
		InitPushYun();
	}
	public virtual  void getChannelTypeCallback( string type)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("Channel type: ", (System.Object)type));
		Environment.setChannelType(type);
		// Only for the one channel type checked here are payment SDK listeners wired. Each
		// listener is given this GameObject's name and a method name so the SDK can send results
		// back to augLoginCallback, augLogoutCallback and augStartPayCallback. The channel is
		// passed on unless it is the one excluded name.
		if (Environment.getChannelType() == "lianyun")
		{
			if (Environment.getChannel() != "Duoku") PayAug.setChannel(Environment.getChannel());
			PayAug.setLoginListener(((UnityEngine.Object)(this.gameObject)).name, PAYAUG_CB_LOGING);
			PayAug.setLogoutListener(((UnityEngine.Object)(this.gameObject)).name, PAYAUG_CB_LOGOUT);
			PayAug.setStartPayListener(((UnityEngine.Object)(this.gameObject)).name, PAYAUG_CB_STARTPAY);
		}
	}
	public virtual  void getVersionCallback( string version)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("Version: ", (System.Object)version));
		Environment.setVersion(version);
	}
	public virtual  void getServerNameCallback( string serverName)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("ServerName: ", (System.Object)serverName));
		Environment.setServerName(serverName);
		// Environment.init runs after the server name is stored. The controller then enters the
		// authorizing state, and server time and the operation-event list are requested, the
		// events coming back in onCallFinish.
		Environment.init();
		m_gameController.changeState(GameState.GAME_AUTHORIZING_STATE);
		TimeUtil.getServerTime();
		ServiceLayer.getService().getEvent(  new  Hashtable() , new StringCallback(onCallFinish));
	}
	public virtual  void unRegisterChannel( string channel)
	{
		UnityEngine.Debug.Log((System.Object)"unRegisterChannel");
		pushYun.Call("unRegisterTag", new System.Object[]{(System.Object)channel});
	}
	public virtual  void textInputCallback( string jsonString)
	{
		UnityEngine.Debug.Log((System.Object)jsonString);
		System.Object result = MiniJSON.MiniJSON.jsonDecode(jsonString);
		// The decoded value is coerced to a Hashtable when it is not one already; "token"
		// identifies which input field receives "content".
		if ( !( result is Hashtable ) )  result = RuntimeServices.Coerce(result, typeof(Hashtable));
		Hashtable data = (Hashtable) result;
		TextInputHelper.setContent(data[ "token" ].ToString(), data[ "content" ].ToString());
	}
	public virtual  void InitPushYun()
	{
		// Returns at once if the proxy already exists, so repeated channel callbacks do not create
		// it again.
		if ( !RuntimeServices.EqualityOperator( pushYun, null ) )  return ;
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("com.tuisongbao.android.unity.PushYunProxy");
		pushYun = ((UnityEngine.AndroidJavaObject)(jc)).CallStatic<UnityEngine.AndroidJavaObject>("instance");
		// The proxy sends messages back to this GameObject by name, so renaming the object breaks
		// push callbacks.
		pushYun.Call("setListenerName", new System.Object[]{(System.Object)((UnityEngine.Object)(this.gameObject)).name});
		pushYun.Call("setNotificationRing", new System.Object[]{(System.Object)true});
		registerChannel(Environment.getChannel());
	}
	public virtual  void onTipopupClosed()
	{
		// Clears all quit-confirm state so that the next Escape press starts a new confirmation
		// instead of quitting.
		isAddedQuit = false;
		pressReturn = 0;
		m_yesnoPopup.dispose();
		m_yesnoPopup = null;
	}
	public virtual  void augLoginCallback( string message)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("augLoginCallback: ", (System.Object)message));
		Hashtable data = MiniJSON.MiniJSON.jsonDecode(message) as Hashtable;
		string status = data[ "status" ].ToString();
		// Any status other than "ok" is ignored, leaving loginAugDone unchanged.
		if ( status == "ok" )
		{
			// The social id is the channel name, an underscore, then the account id; for example
			// channel "A" with accountId "42" gives "A_42". The token is the bare account id, or
			// empty when it is absent.
			string userId = RuntimeServices.op_Addition(RuntimeServices.op_Addition(Environment.getChannel(), "_"), data[ "accountId" ].ToString());
			string userName = data[ "userName" ].ToString();
			string token = ! RuntimeServices.EqualityOperator( data[ "accountId" ], null ) ? data[ "accountId" ].ToString() : string.Empty;
			string channel;
			// For three particular channels the SDK user name is replaced by a localized generic
			// label.
			if ( (channel = Environment.getChannel()) == "Xiaomi" ) userName = Localization.getString("TXT_XIAOMI_USER"); else if ( channel == "Woniu" ) userName = Localization.getString("TXT_WONIU_USER"); else if ( channel == "Gameuc" ) userName = Localization.getString("TXT_UC_USER");
			Hashtable dataJSON = new Hashtable();
			// Each field is stored as Base64 of its UTF-8 bytes, the same format webviewCallback
			// writes, so one reader can load either cache.
			dataJSON[ "userId" ] = (object) System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userId));
			dataJSON[ "userName" ] = (object) System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userName));
			dataJSON[ "token" ] = (object) System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token));
			dataJSON[ "isGuest" ] = (object) false;
			m_user.socialId = userId;
			m_user.socialName = userName;
			m_user.isGuest = false;
			string jsonStr = MiniJSON.MiniJSON.jsonEncode(dataJSON);
			System.IO.File.WriteAllText(account_file_path, jsonStr);
			loginAug = false;
			// These flags are only set here; other code is expected to poll them to learn that the
			// SDK login finished.
			loginAugDone = true;
		}
	}
	public virtual  void augLogoutCallback( string message)
	{
		// Shows the exit notice only while inGameForPayAug is true; logoutAugDone is set either
		// way.
		System.Boolean isExit = true;
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("augLogoutCallback: ", (System.Object)message));
		logoutAugDone = true;
		if ( inGameForPayAug == isExit )
		{
			InfoPopup popup = m_uiLayer.showScreenOver(41) as InfoPopup;
			popup.setContent(Localization.getString("TXT_HAS_EXIT_GAME"));
			popup.showIcon(false);
			// Closing the notice calls quitGame, which also tells the payment SDK to exit.
			popup.addCallback(new VoidCallback(quitGame));
		}
	}
	public virtual  void augStartPayCallback( string message)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition("augStartPayCallback: ", (System.Object)message));
		payAugPurchaseCallback.Call(new System.Object[]{(System.Object)message});
	}
	public virtual  void onAndroidShare( string p_shareText,  string p_shareImagePath)
	{
		// Limits the share sheet to the four social platforms listed, in this order.
		System.Collections.ArrayList platforms = new System.Collections.ArrayList();
		((IList)platforms).Add((System.Object)Platform.SNS_SINA_WEIBO_PLATFORM);
		((IList)platforms).Add((System.Object)Platform.SNS_QZONE_PLATFORM);
		((IList)platforms).Add((System.Object)Platform.SNS_WECHAT_FRIEND_PLATFORM);
		((IList)platforms).Add((System.Object)Platform.SNS_WECHAT_FRIEND_CIRCLE_PLATFORM);
		string p_title = Localization.getString("TXT_SHARE_TITLE");
		string p_shareLinkUrl = ((string)(GameServerPath.SHARE_LINK));
		// Results come back by name to onShareFinished on this GameObject.
		SeAgent._presentSnsIconSheetView(p_title, p_shareText, p_shareLinkUrl, p_shareImagePath, platforms, ((UnityEngine.Object)(this.gameObject)).name, "onShareFinished");
	}
	public virtual  void getLatestLocation()
	{
		UnityEngine.Debug.Log((System.Object)"game.getLatestLocation");
		pushYun.Call("getLatestLocation");
	}
	public virtual  void onShare( string p_shareText)
	{
		// Picks an image id from 1 to 5: Random.value 0.43 gives 2.15, which Ceil makes 3. A value
		// of exactly 0 would give 0, so the next line turns that into 1.
		int random = ((int)(UnityEngine.Mathf.Ceil(UnityEngine.Random.value * 5)));
		random = ((int)(random != 0 ? random : 1));
		onShare(p_shareText, random);
	}
	public virtual  void onShare( string p_shareText,  int p_imageId)
	{
		// Replaces the "{id}" placeholder in the share image URL template with the chosen id.
		string shareImage = ((string)(GameServerPath.SHARE_IMG.Replace("{id}", p_imageId.ToString())));
		onAndroidShare(p_shareText, shareImage);
	}
	public virtual  void onShare( string p_shareText,  string p_imgUrl)
	{
		onAndroidShare(p_shareText, p_imgUrl);
	}
	private  void onShareFinished( string p_string)
	{
		Hashtable jsonResponse = ((Hashtable)(MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable));
		// A "code" of 200 means success; any other code is treated as failure.
		int errorID = ((int)(UnityScript.Lang.UnityBuiltins.parseInt(jsonResponse[ "code" ].ToString())));
		System.String message = null;
		if ( errorID == 200 )
		{
			message = Localization.getString("TXT_SHARE_SUCCESS");
			Hashtable data = new Hashtable();
			data[ "userId" ] = user.userId;
			// A successful share is reported to the server with the user id; the reply is ignored
			// by onCallShareFinished.
			ServiceLayer.getService().shareTask(data, new StringCallback(onCallShareFinished));
		}
		else
		{
			message = Localization.getString("TXT_SHARE_FAIL");
		}
		InfoPopup popup = m_uiLayer.showScreenOver(41) as InfoPopup;
		popup.setContent(message);
		// The same popup, screen 41, shows either outcome; the icon is shown only on success.
		if ( errorID == 200 ) popup.showIcon(true); else popup.showIcon(false);
	}
	private  void onCallShareFinished( string p_string)
	{
	}
	public virtual  void webviewCallback( string message)
	{
		UnityEngine.Debug.Log((System.Object)RuntimeServices.op_Addition(" -- Webview Callback -- ", (System.Object)message));
		// The web view sends this fixed marker when the user closes it. The purchase callback then
		// gets three empty strings, so its caller can tell a cancel from a trade.
		if ( message.Equals("__CLOSEDBYUSER__") )
		{
			webViewIsClosed = true;
			m_appPurchaseCallback.Call(new System.Object[]{(System.Object)string.Empty, (System.Object)string.Empty, (System.Object)string.Empty});
		}
		else
		{
			System.Object jsonObject = MiniJSON.MiniJSON.jsonDecode(message);
			if ( !( jsonObject is Hashtable ) )  jsonObject = RuntimeServices.Coerce(jsonObject, typeof(Hashtable));
			Hashtable data = (Hashtable) jsonObject;
			// A message with "trade_no" is treated as a finished payment. Otherwise one with
			// "userId" is a web login, and anything else is ignored.
			if ( !RuntimeServices.EqualityOperator( data[ "trade_no" ], null ) )
			{
				System.Object v1 = data[ "out_trade_no" ];
				if ( !( v1 is string ) )  v1 = RuntimeServices.Coerce(v1, typeof(string));
				string outTradeNumber = (string) v1;
				System.Object v2 = data[ "trade_no" ];
				if ( !( v2 is string ) )  v2 = RuntimeServices.Coerce(v2, typeof(string));
				string tradeNumber = (string) v2;
				System.Object v3 = data[ "sign" ];
				if ( !( v3 is string ) )  v3 = RuntimeServices.Coerce(v3, typeof(string));
				string sign = (string) v3;
				m_appPurchaseCallback.Call(new System.Object[]{(System.Object)outTradeNumber, (System.Object)tradeNumber, (System.Object)sign});
			}
			else if ( !RuntimeServices.EqualityOperator( data[ "userId" ], null ) )
			{
				Hashtable _data = data;
				System.Object v4 = _data[ "userId" ];
				if ( !( v4 is string ) )  v4 = RuntimeServices.Coerce(v4, typeof(string));
				string userId = (string) v4;
				System.Object v5 = _data[ "userName" ];
				if ( !( v5 is string ) )  v5 = RuntimeServices.Coerce(v5, typeof(string));
				string userName = (string) v5;
				System.Object v6 = _data[ "token" ];
				if ( !( v6 is string ) )  v6 = RuntimeServices.Coerce(v6, typeof(string));
				string token = (string) v6;
				// The login is cached only when id, name and token are all non-empty; otherwise
				// the message changes nothing.
				if ( !System.String.IsNullOrEmpty(userId) && !System.String.IsNullOrEmpty(userName) && !System.String.IsNullOrEmpty(token) )
				{
					Hashtable dataJSON = new Hashtable();
					dataJSON[ "userId" ] = (object) System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userId));
					dataJSON[ "userName" ] = (object) System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userName));
					dataJSON[ "token" ] = (object) System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token));
					dataJSON[ "isGuest" ] = (object) false;
					m_user.socialId = userId;
					m_user.socialName = userName;
					m_user.isGuest = false;
					string jsonStr = MiniJSON.MiniJSON.jsonEncode(dataJSON);
					System.IO.File.WriteAllText(account_file_path, jsonStr);
					// Marks that login came from the web view; the account file was already
					// written just above.
					loginWithWebView = true;
				}
			}
		}
	}
	public virtual  void Game()
	{
		// Clearing this flag lets the one-time setup in startLoading and startInit run again.
		m_initialized = false;
	}
	public virtual  void OnGUI()
	{
		// The UI is drawn only on Repaint events; all other GUI events (input, layout) go to
		// update, so input is not handled twice per frame.
		if ( UnityEngine.Event.current.type ==  UnityEngine.EventType.Repaint )
		{
			((UIContainer)m_uiLayer).render();
		}
		else
		{
			m_uiLayer.update();
		}
	}
	public virtual  void ShowStatistics()
	{
		// Debug readout of how many loaded objects of each type exist, plus how many service calls
		// the remote service is tracking.
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("All ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("Textures ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Texture))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("AudioClips ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.AudioClip))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("Meshes ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Mesh))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("Materials ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Material))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("GameObjects ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.GameObject))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("Components ", (System.Object)((System.Array)UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Component))).Length));
		UnityEngine.GUILayout.Label(RuntimeServices.op_Addition("Services ", (System.Object)((( m_service as RemoteService )).getAllCalls().length)));
	}
	public virtual  System.Collections.IEnumerator Start()
	{
		UnityEngine.DeviceOrientation deviceOrientation;
		// For face-up, face-down, portrait or landscape-left, the screen is pinned to
		// LandscapeLeft for half a second before auto-rotation is restored, and landscape-right is
		// pinned the same way on its side. Any other reading skips the pin and goes straight to
		// the resize.
		if ( (deviceOrientation = UnityEngine.Input.deviceOrientation) == UnityEngine.DeviceOrientation.FaceDown || deviceOrientation == UnityEngine.DeviceOrientation.FaceUp || deviceOrientation == UnityEngine.DeviceOrientation.Portrait || deviceOrientation == UnityEngine.DeviceOrientation.PortraitUpsideDown || deviceOrientation == UnityEngine.DeviceOrientation.LandscapeLeft )
		{
			UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
			yield return new UnityEngine.WaitForSeconds(0.5f);
			UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
		}
		else if ( deviceOrientation == UnityEngine.DeviceOrientation.LandscapeRight )
		{
			UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeRight;
			yield return new UnityEngine.WaitForSeconds(0.5f);
			UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
		}
		UIElement.handleResize();
		// Starts the GPS read after the orientation and layout are settled.
		StartCoroutine_Auto(location());
	}
	public virtual  System.Collections.IEnumerator location()
	{
		if ( !UnityEngine.Input.location.isEnabledByUser )
		{
			UnityEngine.Debug.Log((System.Object)"is not Enabled By User");
			yield break;
		}
		UnityEngine.Input.location.Start();
		// Waits up to 20 one-second polls for the location service to leave Initializing; when the
		// counter reaches 0 the read is given up as timed out.
		int maxWait = 20;
		while ( UnityEngine.Input.location.status ==  UnityEngine.LocationServiceStatus.Initializing && maxWait > 0 )
		{
			yield return new UnityEngine.WaitForSeconds(((float)(1)));
			maxWait--;
		}
		if ( maxWait < 1 )
		{
			UnityEngine.Debug.Log((System.Object)"Timed out");
			yield break;
		}
		if ( UnityEngine.Input.location.status ==  UnityEngine.LocationServiceStatus.Failed )
		{
			UnityEngine.Debug.Log((System.Object)"Unable to determine device location");
			yield break;
		}
		GPS.latitude = ((float)(UnityEngine.Input.location.lastData.latitude));
		GPS.longitude = ((float)(UnityEngine.Input.location.lastData.longitude));
		// The service is stopped after one fix, so GPS holds one latitude and longitude per start,
		// not a live stream.
		UnityEngine.Input.location.Stop();
	}
	public virtual  void AddPlugins()
	{
		// Each helper is told this GameObject's name and the method names to call back. The four
		// Get calls then start asynchronous requests whose answers arrive in getChannelCallback,
		// getChannelTypeCallback, getVersionCallback and getServerNameCallback.
		GetResourcesHelper.setGameObject(((UnityEngine.Object)(this.gameObject)).name);
		GetResourcesHelper.setChannelCallback("getChannelCallback");
		GetResourcesHelper.setChannelTypeCallback("getChannelTypeCallback");
		GetResourcesHelper.setVersionCallback("getVersionCallback");
		GetResourcesHelper.setServerNameCallback("getServerNameCallback");
		GetResourcesHelper.init();
		GetResourcesHelper.GetChannel();
		GetResourcesHelper.GetChannelType();
		GetResourcesHelper.GetVersion();
		GetResourcesHelper.GetServerName();
		WebViewHelper.setGameObject(((UnityEngine.Object)(this.gameObject)).name);
		WebViewHelper.setCallback("webviewCallback");
		TextInputHelper.setGameObject(((UnityEngine.Object)(this.gameObject)).name);
		TextInputHelper.setCallback("textInputCallback");
		NativeCustomPopup.setGameObject(((UnityEngine.Object)(this.gameObject)).name);
		// Native popups share webviewCallback, so their messages must use the same marker or the
		// same JSON keys the web view uses.
		NativeCustomPopup.setCallback("webviewCallback");
	}
	public virtual  void logCallBack( string message,  string stackTrace,  UnityEngine.LogType type)
	{
		// Only exceptions are reported. Any error while parsing is swallowed so this log hook
		// never throws out of the logging path.
		if ( type == UnityEngine.LogType.Exception )
		{
			try
			{
				// The error type is the text before the first colon; for example
				// "NullReferenceException: Object reference..." gives "NullReferenceException".
				string errorType = message.Split(":".ToCharArray()[0])[ 0 ];
				int index = ((int)(stackTrace.IndexOf("(")));
				if ( index > -1 )
				{
					// The stack trace up to its first "(" names the failing method, and it is used
					// as the key so each distinct method is reported once.
					string realMethod = stackTrace.Substring(0, index);
					if ( RuntimeServices.EqualityOperator( errorMethodTable[ realMethod ], null ) )
					{
						errorMethodTable[ realMethod ] = (object) true;
						AeAgent._reportError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(message, "\n"), (System.Object)stackTrace), errorType);
					}
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
	public virtual  void Awake()
	{
		UnityEngine.Debug.Log((System.Object)"Awake");
		// Caps the frame rate at 30; Update turns deltaTime into whole milliseconds for the
		// timers.
		UnityEngine.Application.targetFrameRate = 30;
		UnityEngine.Application.RegisterLogCallback(new UnityEngine.Application.LogCallback(logCallBack));
		m_cameraManager = new CameraManager();
		m_uiLayer = new UILayer(this);
		m_user = new UserV2();
		// Match is made through ScriptableObject.CreateInstance, then given this game object in
		// construct; its halftime, game-over and overtime events run the private UI handlers
		// below.
		m_match = UnityEngine.ScriptableObject.CreateInstance("Match") as Match;
		m_match.construct(this);
		m_platformType = 1;
		m_match.registerHalftimeCallback(new VoidCallback(onHalfTime));
		m_match.registerGameOverCallback(new VoidCallback(onGameOver));
		m_match.registerOvertimeCallback(new VoidCallback(onOvertime));
		GameSettings.instance();
		m_gameController = new GameController(this);
		// Plugins are registered before the UI, camera and service exist. Their asynchronous
		// callbacks, getServerNameCallback in particular, use m_gameController, which is created
		// on the line above.
		AddPlugins();
		((UIContainer)m_uiLayer).init();
		m_cameraManager.init(this);
		m_service = ServiceLayer.getService();
		m_service.game = this;
		m_root3D = new Root3D(m_match);
		// Applies the serialized default; startLoading may override it from the config file.
		setScreenCanDarken(canDark);
		m_loading = 0;
	}
	public virtual  void setScreenCanDarken( bool flag)
	{
		UnityEngine.iPhoneSettings.screenCanDarken = flag;
	}
	public virtual  void OnApplicationFocus( bool flag)
	{
	}
	public virtual  void OnApplicationPause( bool _flag)
	{
		// Runs only when the app returns from pause. Server time and events are refreshed only
		// once a server name is known and the network is up, and the 3D profile is reloaded only
		// if it exists.
		if ( !_flag )
		{
			if ( Environment.getServerName() !=  null  && ServiceLayer.getService().hasNetwork )
			{
				TimeUtil.getServerTime();
				ServiceLayer.getService().getEvent(  new  Hashtable() , new StringCallback(onCallFinish));
			}
			if ( !RuntimeServices.EqualityOperator( m_root3D, null ) && !RuntimeServices.EqualityOperator( m_root3D.profile3D, null ) ) 
			{
				UnityEngine.Debug.Log((System.Object)"relogin");
				m_root3D.isReloaded = true;
				m_root3D.profile3D.load();
				m_root3D.refreshPlayer3D();
			}
		}
	}
	private  void onCallFinish( string p_string)
	{
		// Expects an object with "jsonResponse" whose "response" is a list of events; each event
		// is deserialized into an OperationEventVo. The user's activity list is replaced, not
		// appended to, and a null decode or missing list leaves it unchanged.
		Hashtable jsonResponse = ( MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable);
		if ( !RuntimeServices.EqualityOperator( jsonResponse, null ) )
		{
			Hashtable response = ( jsonResponse[ "jsonResponse" ] as Hashtable );
			System.Collections.ArrayList activityList = null;
			if ( ! RuntimeServices.EqualityOperator( null, response[ "response" ]) ) activityList = ( response[ "response" ] as System.Collections.ArrayList);
			if ( ! RuntimeServices.EqualityOperator( null, activityList) )
			{
				System.Collections.ArrayList _activityList = new System.Collections.ArrayList();
				{
					System.Collections.IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(activityList);
					while ( iterator.MoveNext() )
					{
						Hashtable eventData;
						System.Object v11 = iterator.Current;
						if ( !( v11 is Hashtable ) )  v11 = RuntimeServices.Coerce(v11, typeof(Hashtable));
						eventData = (Hashtable) v11;
						OperationEventVo eventVo = ((OperationEventVo)(new OperationEventVo()));
						eventVo.deserialize(eventData);
						UnityScript.Lang.UnityRuntimeServices.Update(iterator, eventData);
						((IList)_activityList).Add((System.Object)eventVo);
					}
				}
				((User)m_user).activityList = _activityList;
			}
		}
	}
	public virtual  void init()
	{
		startLoading();
	}
	public virtual  void startLoading()
	{
		// These paths are set here, so file writes in the login callbacks depend on this method
		// having run first.
		account_file_path = RuntimeServices.op_Addition(UnityEngine.Application.persistentDataPath, "/AccountCache.txt");
		config_file_path = RuntimeServices.op_Addition(UnityEngine.Application.persistentDataPath, "/Config.txt");
		fte_file_path = RuntimeServices.op_Addition(UnityEngine.Application.persistentDataPath, "/FTE.txt");
		UNIQUE_DEVICE_ID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		// A missing config file is created as an empty JSON object, and firstInstalled stays
		// false. An existing file sets firstInstalled to true and may restore the canDark setting.
		if ( !System.IO.File.Exists(config_file_path) )  System.IO.File.WriteAllText(config_file_path, MiniJSON.MiniJSON.jsonEncode(new Hashtable()));
		else
		{
			firstInstalled = true;
			System.Object v12 = MiniJSON.MiniJSON.jsonDecode(System.IO.File.ReadAllText(config_file_path));
			if ( !( v12 is Hashtable ) )  v12 = RuntimeServices.Coerce(v12, typeof(Hashtable));
			Hashtable data = (Hashtable) v12;
			if ( RuntimeServices.ToBool( data[ "canDark" ]) )
			{
				// canDark is true only when the stored value parses to the integer 1.
				canDark = ((bool)(UnityScript.Lang.UnityBuiltins.parseInt(data[ "canDark" ].ToString()) ==  1));
				setScreenCanDarken(canDark);
			}
			try
			{
				AeAgent._onEvent("Install", "PreGame", "Step", Localization.getString("TXT_AE_STARTGAME"));
			}
			catch (System.Exception exception)
			{
				UnityEngine.Debug.Log((System.Object)exception);
			}
		}
		if ( !m_initialized )
		{
			int platformType = ((int)(m_platformType));
			// With m_platformType fixed to 1 in Awake, case 1 is the one taken; case 2 and any
			// other value both build the mock platform.
			switch ( platformType )
			{
				case 1: 
				{
					m_platform = ((GamePortalPlatform)(new GamePortalPlatform()));
					break;
				}
				case 2: 
				{
					m_platform = ((LocalMockPlatform)(new LocalMockPlatform()));
					break;
				}
				default: 
				{
					m_platform = ((LocalMockPlatform)(new LocalMockPlatform()));
					break;
				}
			}
		}
		m_uiLayer.installLoadingUI();
	}
	public virtual  void startInit()
	{
		// The match is reinitialized on every call, but settings, the vector globals, the camera
		// and the idle start run only until m_initialized is set.
		m_match.init();
		if ( !m_initialized )
		{
			GameSettings.instance().init();
			Vector2D.initializeGlobal();
			m_cameraManager.selectCamera(0);
			m_match.beginIdle();
			m_initialized = true;
		}
	}
	public virtual  void handleMessage( int type,  string message)
	{
		// The type argument is ignored; the message string is passed straight on as the target
		// state.
		m_gameController.changeState(message);
	}
	public virtual  void startMatchIdle()
	{
		m_match.beginIdle();
		m_match.instantMove();
	}
	public virtual  void showLandingUI()
	{
		m_uiLayer.installLandingUI();
	}
	public virtual  void startMatch()
	{
		// Camera 1 is the match camera, against camera 0 chosen in startInit; the match is reset
		// before it begins, and the state then changes to the landing-to-match transition.
		m_cameraManager.selectCamera(1);
		m_match.init();
		m_match.beginMatch();
		m_gameController.changeState(GameState.LANDING_TO_MATCH);
	}
	public virtual  void startMatch( int home,  int away,  int period)
	{
		m_cameraManager.selectCamera(1);
		m_match.init();
		m_match.beginMatch(home, away, period);
		m_gameController.changeState(GameState.LANDING_TO_MATCH);
	}
	public virtual  void showMatchUI()
	{
		m_uiLayer.showMatchUI();
	}
	public virtual  void resumeMatch()
	{
		m_match.resumeMatch();
		m_match.matchScreenExited();
		m_uiLayer.unhideMatchUI();
	}
	public virtual  void resumeGame()
	{
		m_gameController.changeState(GameState.MATCH_TO_LANDING);
	}
	public virtual  bool canInteract()
	{
		// Interaction is blocked while the controller is in the match-option screen state or the
		// error state.
		System.Boolean result = !( m_gameController.state is MatchOptionScreenState );
		if ( result )
		{
			result = !( m_gameController.state is ErrorState );
		}
		return result;
	}
	public virtual  bool isUseMobageService()
	{
		return ((bool)(false));
	}
	public virtual  Match getMatch()
	{
		return ((Match)(m_match));
	}
	public virtual  Root3D getRoot3D()
	{
		return ((Root3D)(m_root3D));
	}
	public virtual  UILayer getUI()
	{
		return ((UILayer)(m_uiLayer));
	}
	public virtual  UserV2 user
	{
		get
		{
			return ((UserV2)(m_user));
		}
	}
	public virtual  BasePlatform platform
	{
		get
		{
			return ((BasePlatform)(m_platform));
		}
	}
	public virtual  int platformType
	{
		get
		{
			return ((int)(m_platformType));
		}
	}
	public virtual  Boo.Lang.ICallable appPurchaseCallback
	{
		get
		{
			return ((Boo.Lang.ICallable)(m_appPurchaseCallback));
		}
		set
		{
			m_appPurchaseCallback = (Boo.Lang.ICallable)value;
		}
	}
	public virtual  float loading
	{
		get
		{
			return ((float)(m_loading));
		}
		set
		{
			m_loading = value;
		}
	}
	public virtual  string error
	{
		get
		{
			return ((string)(m_error));
		}
		set
		{
			m_error = value;
		}
	}
	public virtual  GameController gameController
	{
		get
		{
			return ((GameController)(m_gameController));
		}
	}
	public virtual  void updateCamera( double p_alpha)
	{
		m_cameraManager.update(((float)(p_alpha)));
	}
	public virtual  void resetCurrentCamera()
	{
		if ( RuntimeServices.EqualityOperator( null, m_cameraManager ) )  return ;
		m_cameraManager.resetCurrentCamera();
	}
	public virtual  void quitGame()
	{
		// The payment SDK is told to exit before the application quits, for the one channel type
		// that wired it up.
		if ( Environment.getChannelType() == "lianyun" ) PayAug.exit();
		UnityEngine.Application.Quit();
	}
	public virtual  void Update()
	{
		// Frame time in whole milliseconds, truncated: 0.0333 s becomes 33. The same value drives
		// TimeUtil and the controller.
		int time = ((int)(((int)(UnityEngine.Time.deltaTime * 1000))));
		TimeUtil.update(time);
		m_gameController.update(time);
		m_service.update();
		if ( UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape) )
		{
			// The first Escape opens a yes/no popup with a 5-second timer; a second Escape before
			// the reset quits at once.
			pressReturn++;
			if ( pressReturn >= 2 )
			{
				pressReturn = 0;
				quitGame();
			}
			else if ( ! RuntimeServices.EqualityOperator( m_uiLayer, null ) &&  RuntimeServices.EqualityOperator( m_yesnoPopup, null )) 
			{
				string word = Localization.getString("TXT_LABEL_QUITSURE");
				m_yesnoPopup = ((YesNoPopup)(new YesNoPopup(this, word)));
				m_uiLayer.errorLayer.addElement(m_yesnoPopup);
				m_yesnoPopup.addCloseFunction(new VoidCallback(onTipopupClosed));
				isAddedQuit = true;
				mytimer = 5f;
			}
		}
		if ( isAddedQuit )
		{
			// The timer counts down while the popup is up. When it runs out, the popup is disposed
			// and the press count cleared, so a later Escape starts over.
			if ( ! ( mytimer <= 0 ) )  mytimer -= UnityEngine.Time.deltaTime;
			else
			{
				if ( ! ( mytimer > 0 ) )
				{
					pressReturn = 0;
					if ( ! RuntimeServices.EqualityOperator( null, m_yesnoPopup ) )
					{
						m_yesnoPopup.dispose();
						m_yesnoPopup = null;
					}
					isAddedQuit = false;
				}
			}
		}
		// Only for a user with a nonzero id: when the next energy time is at or before the current
		// server time, one unit of energy is added this frame.
		if ( user.userId != 0 ) 
		if ( ! ( (( user.nextEnergy - TimeUtil.convertLong2DateTime(TimeUtil.SERVERTIME) ).TotalMilliseconds) > 0 ) )  user.incrementEnergy();
	}
	public virtual  void onGameResume()
	{
		m_uiLayer.unhideMatchUI();
		m_gameController.changeState(GameState.IN_MATCH_STATE);
	}
	private  void onHalfTime()
	{
		// Each match event hides the in-match UI before showing its window; overtime opens screen
		// 16.
		m_uiLayer.hideMatchUI();
		m_uiLayer.showMatchHalfTimeWindow();
	}
	private  void onGameOver()
	{
		m_uiLayer.hideMatchUI();
		m_uiLayer.showMatchEndWindow();
	}
	private  void onOvertime()
	{
		m_uiLayer.hideMatchUI();
		m_uiLayer.showScreen(16);
	}
	public virtual  void analyticStart( string userId)
	{
		// Analytics failures are logged and swallowed so they cannot stop the caller.
		try
		{
			AeAgent._setUserId(userId);
			AeAgent._startSession();
		}
		catch (System.Exception exception)
		{
			UnityEngine.Debug.Log((System.Object)exception);
		}
	}
	public virtual  void Main()
	{
	}

	/// <summary>
	/// Wraps an Action&lt;string&gt; as an ICallable for service and UI callbacks; Call passes its
	/// first argument, cast to string, and returns null.
	/// </summary>
	private sealed class StringCallback : Boo.Lang.ICallable
	{
		private readonly System.Action<string> m_action;
		public StringCallback( System.Action<string> action)
		{
			m_action = action;
		}
		public System.Object Call( System.Object[] args)
		{
			m_action((string)args[ 0 ]);
			return null;
		}
	}

	/// <summary>
	/// Wraps a parameterless Action as an ICallable; Call ignores any arguments and returns null.
	/// </summary>
	private sealed class VoidCallback : Boo.Lang.ICallable
	{
		private readonly System.Action m_action;
		public VoidCallback( System.Action action)
		{
			m_action = action;
		}
		public System.Object Call( System.Object[] args)
		{
			m_action();
			return null;
		}
	}
}
