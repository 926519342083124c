/*
 * Requests the player's personal info, team info and profile from the game server. All three
 * methods take the same steps: build the base URL from Environment.getServiceURL() plus a
 * GameServerPath constant, and create an HttpRequest with the post data, the callback and 0 as the
 * last argument. The request is then handed to the constructor-supplied RemoteService via addCall
 * and returned to the caller.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class PersonalInfoProxy
{
	private RemoteService m_service;

	public PersonalInfoProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest getPersonalInfo(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_PERSONAL_INFO;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getTeamInfo(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.GET_TEAM_INFO;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest getMyProfile(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.MYPROFILE;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 0);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
