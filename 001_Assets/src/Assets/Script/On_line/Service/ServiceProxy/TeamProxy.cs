/*
 * Checks team names, creates teams and refreshes energy on the game server. Each method appends a
 * GameServerPath constant to Environment.getServiceURL() and builds an HttpRequest without a fifth
 * argument. It hands that request to the RemoteService from the constructor via addCall and
 * returns it.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class TeamProxy
{
	private RemoteService m_service;

	public TeamProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest checkTeamName(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.CHECK_TEAMNAME;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// Posts to UPDATE_TEAM; there is no separate create path in this class.
	/// </summary>
	public virtual HttpRequest createTeam(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.UPDATE_TEAM;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest refreshEnergy(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.REFRESH_ENERGY;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
