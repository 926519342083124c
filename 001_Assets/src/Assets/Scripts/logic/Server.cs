/*
 * Queues web requests through one lazily created shared Server. request() wraps the call path,
 * post data and callback in a WebRequest and registers it. update() passes the frame's delta time
 * to every pending request.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Server {
	[NonSerialized]
	public static string MAIN_URL  = "http://203.0.113.10:8080/basketballmobile/restful/";
	[NonSerialized]
	public static string GET_CARDS  = "card/getUserCards/";
	[NonSerialized]
	public static string UPDATE_TEAM  = "updateTeam/";
	[NonSerialized]
	public static Server s_instance;
	
	private UnityScript.Lang.Array m_calls;
	
	public Server(Accessor p_accessor) {
		m_calls = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Creates the shared instance on first use, so callers need not call init first.
	/// </summary>
	public static WebRequest request(string p_call, Hashtable p_postData, Boo.Lang.ICallable p_callback) 
	{
		if(null == s_instance) init();
		WebRequest call = new WebRequest(s_instance, p_call, p_postData, p_callback);
		s_instance.addCall(call);
		return call;
	}
	
	/// <summary>
	/// Must run each frame for pending requests to advance.
	/// </summary>
	public virtual void update() {
		float t = Time.deltaTime;
		
		for (int i = 0; i < m_calls.length; i++) {
			WebRequest call = m_calls[i] as WebRequest;
			call.update(t);
		}
	}
	
	public virtual void addCall(WebRequest p_request) {
		m_calls.push(p_request);
	}
	
	public virtual void removeCall(WebRequest p_request) {
		m_calls.Remove(p_request);
	}
	
	public static Server init() 
	{
		if (null == s_instance) s_instance = new Server(new Accessor());
		return s_instance;
	}
}
