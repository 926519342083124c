/*
 * Issues league-match, energy, boost, league-progress and reward requests, each through the
 * RemoteService given to the constructor. Every method builds its address from
 * Environment.getServiceURL() plus one GameServerPath constant. It wraps that address with the
 * caller's post data and callback in an HttpRequest tied to that service, hands it to addCall and
 * returns it. The class keeps no state between calls, so pairing startLeagueMatch with
 * endLeagueMatch, or startLeague with closeLeague, is up to the calling code.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class MatchProxy
{
	/// <summary>
	/// Shared by all methods; assigned only in the constructor.
	/// </summary>
	private RemoteService m_service;

	public MatchProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	/// <summary>
	/// addEnergy, startLeagueMatch, useBoost and resetGameTime build HttpRequest without a fifth
	/// argument. The league read methods pass 0, and endLeagueMatch and matchReward pass 1. The
	/// three groups differ only in what HttpRequest receives for that parameter.
	/// </summary>
	public virtual HttpRequest addEnergy(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.ADD_ENERGY;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// Uses START_LEAGUE_MATCH_V2, and its end counterpart uses END_LEAGUE_MATCH_V2. Both path
	/// strings live in GameServerPath, so switching versions means editing them there or here
	/// together.
	/// </summary>
	public virtual HttpRequest startLeagueMatch(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.START_LEAGUE_MATCH_V2;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	/// <summary>
	/// Passes 1 where startLeagueMatch passes nothing; matchReward is the only other method in this
	/// class that passes 1.
	/// </summary>
	public virtual HttpRequest endLeagueMatch(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.END_LEAGUE_MATCH_V2;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest useBoost(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.USE_BOOST;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest resetGameTime(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.RESET_GAMETIME;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest leagueMap(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.LEAGUEMAP;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getLeagueInfo(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.LEAGUEINFO;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest leagueProgress(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.LEAGUEPROGRESS;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest playOffProgress(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.PLAYOFFPROGRESS;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getLeagueNpcInfo(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_LEAGUE_NPC_INFO;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest startLeague(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.STARTLEAGUE;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest matchReward(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.MATCH_REWARD;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest closeLeague(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.CLOSE_LEAGUE;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
