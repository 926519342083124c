/*
 * Sends PvP info, start and end requests through the RemoteService supplied at construction,
 * building each address from Environment.getServiceURL() and a GameServerPath constant and
 * returning the HttpRequest after addCall. getPvpInfo passes 0 as the final HttpRequest argument,
 * while startPvp and endPvp pass 1.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class PvpProxy
{
	/// <summary>
	/// Static, so one instance is shared by every PvpProxy and by any code that reaches it through
	/// the class; none of the methods here read or write it.
	/// </summary>
	[NonSerialized]
	public static PvpMatchStats matchStats = new PvpMatchStats();

	private RemoteService m_service;

	public PvpProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest getPvpInfo(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_PVP;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest startPvp(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.START_PVP;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest endPvp(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.END_PVP;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
