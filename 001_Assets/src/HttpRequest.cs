/*
 * Wraps one server call as a WWW request that an owning RemoteService polls through update, which
 * receives the elapsed time on each call. The first poll sends the request, as a POST when form
 * fields exist and otherwise a GET. A finished poll runs errorCheck, and on success it passes the
 * response text to the callback and removes itself from the service. Failures and timeouts show
 * error popups. Closing a retry popup clears the request so the next poll sends it again, and
 * closing a server-error popup resets to the landing screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HttpRequest
{
	private RemoteService m_server;
	private string m_call;
	private WWWForm m_params;
	private Boo.Lang.ICallable m_callback;
	/// <summary>
	/// Seconds since the request was sent, compared against m_timeout (default 30).
	/// </summary>
	private float m_time;
	private int m_type;
	private Hashtable m_postData;
	private WWW m_www;
	/// <summary>
	/// Polling happens only while this is true. It is cleared when a login call fails, which stops
	/// all further retries.
	/// </summary>
	private bool m_trac;
	private float m_timeout;
	private ErrorPopup m_errorMessage;
	/// <summary>
	/// 0 is pending, 1 is finished, 2 means an error popup is shown, and 3 marks a timeout until a
	/// new popup sets it to 2.
	/// </summary>
	private int m_status;
	private ErrorPopup m_errorPopup;
	
	/// <summary>
	/// Converts the post data into form fields. Int values become int fields, strings are kept as
	/// they are, Hashtables are sent as JSON, and null values become the literal "null". Values of
	/// any other type add no field.
	/// </summary>
	public HttpRequest(RemoteService p_server, string p_call, Hashtable p_postData, Boo.Lang.ICallable p_callback):this(p_server, p_call, p_callback)
	{
		m_type = 0;
		m_trac = true;
		m_timeout = 30f;
		m_status = 0;
		if(null != p_postData)
		{
			m_params = new WWWForm();
			ICollection keyCol = p_postData.Keys;
			IEnumerator keyEnu = keyCol.GetEnumerator();
			int len = keyCol.Count;
			// Reset followed by one MoveNext places the enumerator on the first key. The loop
			// advances after each key, so exactly Count keys are visited.
			keyEnu.Reset();
			keyEnu.MoveNext();
			for(int i = 0; i < len; i++)
			{
				string k = keyEnu.Current as string;
				var t = null == p_postData[k] ? null : p_postData[k].GetType();
				if(t == null)
					m_params.AddField(k, "null");
				else if(t == typeof(int))
					m_params.AddField(k, int.Parse(p_postData[k].ToString()));
				else if(t == typeof(string))
					m_params.AddField(k, p_postData[k].ToString());
				else if(t == typeof(Hashtable))
					m_params.AddField(k, MiniJSON.MiniJSON.jsonEncode(p_postData[k] as Hashtable));
				keyEnu.MoveNext();
			}
		}
	}
	
	/// <summary>
	/// This is the only constructor that keeps m_postData, which reportError encodes when m_type is
	/// 1.
	/// </summary>
	public HttpRequest(RemoteService p_server, string p_call, Hashtable p_postData, Boo.Lang.ICallable p_callback, int p_type):this(p_server, p_call, p_postData, p_callback)
	{
		m_type = p_type;
		m_postData = p_postData;
	}
	
	public HttpRequest(RemoteService p_server, string p_call, Boo.Lang.ICallable p_callback)
	{
		m_type = 0;
		m_trac = true;
		m_timeout = 30f;
		m_status = 0;
		m_server = p_server;
		m_call = p_call;
		m_callback = p_callback;
		m_time = 0;
	}
	
	public virtual void dispose()
	{
		m_postData = null;
		if(m_www != null)
		{
			m_www.Dispose();
			m_www = null;
		}
		if (m_errorPopup != null) {
			m_errorPopup.dispose();
			m_errorPopup = null;
		}
		if(null != m_errorMessage)
		{
			m_errorMessage.dispose();
			m_errorMessage = null;
		}
		m_status = 1;
		m_server.removeCall(this);
	}
	
	public virtual IEnumerator update(float p_time)
	{
		if(m_trac)
		{
			m_time += p_time;
			// While a retry popup is open, the clock stays at zero so the timeout cannot fire
			// again.
			if(null != m_errorMessage)
				m_time = 0;
			if(null == m_www)
			{
				// No new WWW is created while a popup is open. retry clears it, and the next poll
				// resends the request.
				if (null == m_errorMessage) {
					m_time = 0;
					if (null != m_params) {
						m_www = new WWW(m_call, m_params.data, m_params.headers);
					} else {
						m_www = new WWW(m_call);
					}
				}
			}
			else if(m_www.isDone)
			{
				var isError = true;
				isError = errorCheck(m_www);

				if(!isError)
				{
					if(null != m_callback)
						m_callback.Call(new object[]{m_www.text});
					m_status = 1;
					m_server.removeCall(this);
				}
				
				// errorCheck may already have disposed and cleared m_www on a failure, hence the
				// null check.
				if(m_www != null)
				{
					m_www.Dispose();
					m_www = null;
				}
			}
			// With the default timeout, a request still unanswered after more than 30 seconds of
			// accumulated poll time is dropped. A retry popup is then shown, unless an open popup
			// is already waiting, in which case only the clock is reset.
			if(m_time > m_timeout)
			{
				m_status = 3;
				string title = null;
				string content = null;
				
				if(null != m_www)
					m_www.Dispose();
				m_www = null;
								
				if(null == m_errorMessage || m_errorMessage.isRemoved())
				{
					m_status = 2;
					title = Localization.getString("TXT_TITLE_ERROR");
					content = Localization.getString("TXT_ERROR_NOCONNECTION2");
					
					ErrorPopup p = new ErrorPopup(m_server.game, title, content, true);
					
					m_server.game.getUI().errorLayer.addElement(p);
					m_errorMessage = p;
					p.addCloseFunction(new ActionCallback(retry));
				}
				else
					m_time = 0;
			}
		}
		
		return null;
	}
	
	private bool errorCheck(WWW p_www)
	{
		string title = null;
		string content = null;
		ErrorPopup p = null;
		string additionalInfo = string.Empty;
		// Failure here means a WWW error, an empty body or no device network. Each of these shows
		// the retry popup.
		if(!string.IsNullOrEmpty(p_www.error) || p_www.text == string.Empty || Application.internetReachability == NetworkReachability.NotReachable)
		{
			handlerLoginError(m_www, true);
			m_server.hasNetwork = false;
			m_status = 2;
			title = Localization.getString("TXT_TITLE_ERROR");
			content = Localization.getString("TXT_ERROR_NOCONNECTION1");
			p = new ErrorPopup(m_server.game, title, content, true);
			
			m_errorMessage = p;
			p.addCloseFunction(new ActionCallback(retry));
			
			m_server.game.getUI().errorLayer.addElement(p);
			
			m_time = 0;
			m_www.Dispose();
			m_www = null;
			return true;
		}
		else
		{
			m_server.hasNetwork = true;
			handlerLoginError(m_www, false);
			string postParams = p_www.text;
			// A cheap substring test comes before JSON parsing, so only responses carrying
			// statusCode -1 are decoded. Calls to recordError are skipped so a failing error
			// report cannot raise its own popup.
			if (postParams.Contains(@"statusCode"":-1")) {
				if (!m_call.Contains("recordError"))
				{
					var result = MiniJSON.MiniJSON.jsonDecode(postParams) as Hashtable;
					var j_result = result["jsonResponse"] as Hashtable;
					var j_response = j_result["response"] as Hashtable;
					var status = int.Parse(j_result["statusCode"].ToString());
					if (status == ServiceLayer.SERVER_ERROR)
					{
						m_status = 2;
						// The request is removed at once. Closing this popup runs resetGame
						// instead of retry.
						m_server.removeCall(this);
						if (null != j_result["additionalInfo"])
						{
							additionalInfo = j_result["additionalInfo"].ToString();
						}
						title = Localization.getString("TXT_TITLE_ERROR");
						p = new ErrorPopup(m_server.game, title, Localization.getString("TXT_LABEL_SERVERERROR"), true);
						
						m_server.game.getUI().errorLayer.addElement(p);
						p.addCloseFunction(new ButtonCallable(resetGame));
						m_errorPopup = p;
						Debug.Log("server error: "+additionalInfo);
						return true;
					}
				}
			}
			else if (null != m_errorMessage)
			{
				m_errorMessage.dispose();
			}
		}
		return false;
	}

	private void reportError()
	{
		if (!m_call.Contains("recordError"))
		{
			Hashtable reportParam = new Hashtable();
			reportParam["api"] = m_call;
			reportParam["errorCode"] = -1;
			reportParam["createDate"] = System.DateTime.Now.ToString();
			reportParam["method"] = m_type;
			// Parameters are included only for type 1 requests. The other constructors leave
			// m_postData unset.
			if (m_type == 1)
			{
				string postParam = MiniJSON.MiniJSON.jsonEncode(m_postData);
				reportParam["params"] = postParam;
			}
			m_server.reportError(reportParam, null);
		}
	}

	/// <summary>
	/// Closes the popup and resets the request so the next update sends it again from scratch.
	/// </summary>
	private void retry()
	{
		m_errorMessage.dispose();
		m_errorMessage = null;
		
		if(null != m_www)
			m_www.Dispose();
		m_www = null;
		m_time = 0;
	}

	private void resetGame(UIButton p_button)
	{
		if(null != m_www)
			m_www.Dispose();
		m_www = null;
		m_errorPopup.dispose();
		m_errorPopup = null;
		reportError();
		m_server.removeCall(this);
		string stateName = m_server.game.gameController.stateName;
		// After a match-ending state, the game is moved back toward landing. The landing UI is
		// shown only once loading has reached 100.
		if (stateName == "END_PVP" || stateName == "END_MATCH" || stateName == "CLUB_ENDMATCH")
			m_server.game.gameController.changeState(GameState.MATCH_TO_LANDING);
		if (m_server.game.loading == 100)
			m_server.game.showLandingUI();
	}

	public virtual int status
	{
		get {
			return m_status;
		}
		set {
			m_status = value;
		}
	}
	
	public virtual object timeout
	{
		set {
			// Accepts any value Convert.ToSingle can handle, for example the int 10 becomes 10f.
			// Other values throw.
			m_timeout = System.Convert.ToSingle(value);
		}
	}
	
	private void handlerLoginError(WWW p_www, bool p_isError){
		string error = string.Empty;
		string errorCode = string.Empty;
		
		
		if(p_isError){
			if(null != p_www)
				error = p_www.error;
			
			// This only affects calls whose URL contains the login path. Polling stops and the
			// player is sent back to the first scene.
			if(!string.IsNullOrEmpty(p_www.error) && null != m_call && m_call.Contains(GameServerPath.LOGIN_POST_V2))
			{
				m_trac = false;
				backToSplash();
			}
		}
		else{
			if( null != p_www)
				errorCode = p_www.text;
			
			if(errorCode.Contains(@"statusCode"":-1") && null != m_call && m_call.Contains(GameServerPath.LOGIN_POST_V2))
			{
				m_trac = false;
				backToSplash();
			}
		}
	}
	
	private void backToSplash(){
		ErrorPopup p = null;
		string title = null;
		string content = null;
		title = Localization.getString("TXT_TITLE_ERROR");
		content = Localization.getString("无法登陆当前服务器，请稍后尝试。");
		
		p = new ErrorPopup(m_server.game, title, content, true);
		m_server.game.getUI().errorLayer.addElement(p);
		
		// Closing the popup reloads scene index 0.
		p.addCloseFunction(new ActionCallback(()=>{
			Application.LoadLevel(0);
		})); 
	}
}
