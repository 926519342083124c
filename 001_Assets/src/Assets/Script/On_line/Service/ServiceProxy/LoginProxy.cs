/*
 * Sends server-list, login, authentication, static-data, notice and error-report requests through
 * one RemoteService that is injected at construction and shared by every method. Each method joins
 * a base address with a GameServerPath constant. It wraps that address, the caller's post data and
 * the callback in an HttpRequest bound to the same service, passes it to addCall, and returns it
 * so the caller keeps a handle on the pending call. No method waits on another's reply, so any
 * sequencing between calls, such as the auth steps, lives with the callers and their callbacks.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class LoginProxy
{
	/// <summary>
	/// Set only by the constructor and never reassigned. A null passed in is not checked here.
	/// </summary>
	private RemoteService m_service;

	public LoginProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	/// <summary>
	/// Passes 0 as the fifth HttpRequest argument, like most methods here. upgrade and reportError
	/// pass 1, and login and getAuth omit it. Changing that value changes only what HttpRequest
	/// receives, not the address.
	/// </summary>
	public virtual HttpRequest getServerList(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.SERVER_LIST;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// One of two methods here, with getAuth, that use the four-argument HttpRequest constructor,
	/// so HttpRequest's own handling of the missing last parameter applies instead of an explicit 0
	/// or 1.
	/// </summary>
	public virtual HttpRequest login(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.LOGIN_POST_V2;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest startAuth(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.START_AUTH;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest checkAuth(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.CHECK_AUTH;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getAuth(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_AUTH;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getStaticData(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_STATIC_DATA;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getPromotion(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_PROMOTION;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// Passes 1 where most sibling methods pass 0; reportError is the only other method in this
	/// class that does so.
	/// </summary>
	public virtual HttpRequest upgrade(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.UPGRADE_ACCOUNT;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getServerTime(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.SERVER_TIME;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getEvent(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.EVENT;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getNotice(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.NOTICE;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getRecommend(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.RECOMMEND;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getRecommendDetail(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.RECOMMEND_DETAIL;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest reportError(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.REPORT_ERROR;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// It does not start from Environment.getServiceURL() like the other methods. It joins a fixed
	/// host prefix, Environment.REST_URL and the same SERVER_LIST path that getServerList uses, so
	/// it reaches a separate host with the same endpoint while still going through m_service.
	/// </summary>
	public virtual HttpRequest getBmTestServer(Hashtable p_postData, ICallable p_callback)
	{
		string url = "http://bm.gamestudio.example/bmtest/" + Environment.REST_URL + GameServerPath.SERVER_LIST;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
