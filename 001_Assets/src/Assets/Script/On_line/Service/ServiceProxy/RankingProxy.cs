/*
 * Retrieves the player's group and the top player, top team and season top player rankings from
 * the game server. Each method appends its GameServerPath constant to Environment.getServiceURL()
 * and wraps the address, post data and callback in an HttpRequest with 0 as the last argument. It
 * passes the request to the RemoteService set in the constructor through addCall, then returns it
 * so callers can keep the pending request.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class RankingProxy
{
	private RemoteService m_service;

	public RankingProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest getMyGroup(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_MY_GROUP;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getTopPlayerList(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_TOP_PLAYER_RANKING;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getTopTeamList(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_TOP_TEAM_RANKING;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getTopPlayerSeasonList(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_TOP_PLAYER_SEASON_RANKING;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
