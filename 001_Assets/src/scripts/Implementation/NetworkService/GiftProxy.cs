/*
 * Builds requests for gift packs, gift codes, item picking and the gift banner, each bound to the
 * shared RemoteService, registered through addCall and returned. pickItem is the only method that
 * reads the post data, and it picks its endpoint from it.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class GiftProxy
{
  private RemoteService m_service;
  
  public GiftProxy(RemoteService p_service) {
    m_service = p_service;
  }
  
  public virtual HttpRequest getGiftPack(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GIFT_PACK;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getGiftCode(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GIFT_CODE;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest pickItem(Hashtable p_postData, ICallable p_callback) {
    string _url = string.Empty;
    
    // A Hashtable returns null for a missing key, so both an absent "type" entry and a null value
    // go to GIFT_PICK. Any non-null value, for example type = 1, goes to BOX_OPEN. p_postData must
    // not be null or this lookup throws, and the "type" entry is still sent in either case.
    if (p_postData["type"] == null)
    {
      _url = Environment.getServiceURL() + GameServerPath.GIFT_PICK;
    }
    else 
    {
      _url = Environment.getServiceURL() + GameServerPath.BOX_OPEN;
    }
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getGiftBanner(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GIFT_RBANNER;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
}
