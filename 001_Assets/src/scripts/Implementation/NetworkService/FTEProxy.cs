/*
 * Sends progress to the FTE_PROGRESS path: update builds an HttpRequest from the caller's data and
 * callback, registers it on the shared RemoteService, and returns it.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class FTEProxy
{
  private RemoteService m_service;
  
  public FTEProxy(RemoteService p_service) {
    m_service = p_service;
  }
  
  public virtual HttpRequest update(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.FTE_PROGRESS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
}
