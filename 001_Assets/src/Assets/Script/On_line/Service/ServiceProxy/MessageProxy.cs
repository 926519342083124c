/*
 * Fetches message lists, single message details and battle report lists from the game server. Each
 * method joins Environment.getServiceURL() with a GameServerPath constant and builds an
 * HttpRequest with the caller's post data, the callback and a fifth argument of 0. It passes that
 * request to the constructor-supplied RemoteService through addCall and returns it.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class MessageProxy
{
	private RemoteService m_service;

	public MessageProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest getMessageList(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_MESSAGE;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getMessageDetailInfo(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_MESSAGE_INFO;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getBattleReportList(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_BATTLE_REPORT;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
