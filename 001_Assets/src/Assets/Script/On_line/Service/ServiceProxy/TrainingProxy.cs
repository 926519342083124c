/*
 * Starts and ends training sessions on the game server. Each call builds an HttpRequest from
 * Environment.getServiceURL() plus its GameServerPath constant, passes it to the shared
 * RemoteService through addCall and returns it. Neither method checks whether a start preceded an
 * end.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class TrainingProxy
{
	private RemoteService m_service;

	public TrainingProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest startTraining(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.START_TRAINING;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}

	public virtual HttpRequest endTraining(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.END_TRAINING;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
