/*
 * Sends one share-task request: the address is Environment.getServiceURL() plus SHARE_TASK, and
 * the HttpRequest gets 1 as its final argument before being handed to addCall.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class ShareProxy
{
	private RemoteService m_service;

	public ShareProxy(RemoteService p_service)
	{
		m_service = p_service;
	}

	public virtual HttpRequest shareTask(Hashtable p_postData, ICallable p_callback)
	{
		string url = Environment.getServiceURL() + GameServerPath.SHARE_TASK;
		HttpRequest httpRequest = new HttpRequest(m_service, url, p_postData, p_callback, 1);
		m_service.addCall(httpRequest);
		return httpRequest;
	}
}
