/*
 * Fetches data from the GET_FANS_INFO path: getFansInfo builds a NON_ANALYTIC HttpRequest on the
 * shared RemoteService, registers it through addCall and returns it.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class FansInfoProxy
{
  private RemoteService m_service;
  
  public FansInfoProxy(RemoteService p_service) {
    m_service = p_service;
  }
  
  public virtual HttpRequest getFansInfo(Hashtable p_postData, ICallable p_callback) {
    
    string _url = Environment.getServiceURL() + GameServerPath.GET_FANS_INFO;

    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);

    return _request;
  }
}
