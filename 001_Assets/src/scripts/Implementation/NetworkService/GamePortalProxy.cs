/*
 * Builds game-portal login, user-info and friend-list requests on one shared RemoteService,
 * registers each through addCall and returns it. The URLs are GameServerPath.AUG_HOME plus a path,
 * not Environment.getServiceURL().
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class GamePortalProxy
{
  private RemoteService m_service;
  
  public GamePortalProxy(RemoteService p_service) {
    m_service = p_service;
  }
  
  public virtual HttpRequest loginGamePortal(Hashtable p_postData, ICallable p_callback) {
    // The base comes from the fixed AUG_HOME constant, so changing the Environment service URL
    // does not move this target. Login passes no DataLogStatus; the two getters pass NON_ANALYTIC.
    string _url = GameServerPath.AUG_HOME + GameServerPath.AUG_LOGIN;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getGamePortalUserInfo(Hashtable p_postData, ICallable p_callback) {
    string _url = GameServerPath.AUG_HOME + GameServerPath.AUG_GET_USER_INFO;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getGamePortalUserFriends(Hashtable p_postData, ICallable p_callback) {
    string _url = GameServerPath.AUG_HOME + GameServerPath.AUG_GET_USER_FRIENDS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
}
