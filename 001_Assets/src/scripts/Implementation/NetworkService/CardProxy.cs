/*
 * Builds HTTP requests for the card endpoints of the game server and registers them, one method
 * per endpoint. Each method joins Environment.getServiceURL() with a GameServerPath constant. It
 * wraps that URL, the caller's post data and callback in an HttpRequest bound to the shared
 * RemoteService, passes the request to that service through addCall, and returns the same object.
 * The methods differ only in the path and in the DataLogStatus they pass:
 * ANALYTIC_BACKGROUND_REQUEST, NON_ANALYTIC, or none, which leaves the choice to the four-argument
 * constructor. No method reads the post data or checks the callback; both go to HttpRequest as
 * given.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class CardProxy
{
  /// <summary>
  /// Every request is built with this service and registered on it. The constructor sets it once
  /// and nothing here replaces it. It is not checked for null.
  /// </summary>
  private RemoteService m_service;
  
  public CardProxy(RemoteService p_service) {
    m_service = p_service;
  }
  
  /// <summary>
  /// Virtual, like every method in this class, so a subclass can replace a single endpoint call.
  /// The URL is rebuilt on each call, so a change in Environment.getServiceURL() between calls
  /// affects the next request.
  /// </summary>
  public virtual HttpRequest getCards(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GET_CARDS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    // The request is registered before it is returned, so the caller gets a request the service
    // already holds and does not submit it itself.
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest sellCards(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SELL_CARD;
    
    // Unlike getCards, this passes no DataLogStatus, so the logging mode is whatever the
    // four-argument HttpRequest constructor uses. The same holds for useCard, the two gear calls,
    // setCards, evolveCard and setLineup.
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest useCard(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.USE_CARD;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest equipGearCards(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.EQUIP_GEAR_CARDS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest takeoffGearCards(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.TAKEOFF_GEAR_CARDS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest setCards(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SET_CARDS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest evolveCard(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.EVOLVE_CARD;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest setLineup(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SET_LINEUP;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest getPlayerStats(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GET_PLAYER_STATS;
    
    // Passes NON_ANALYTIC, as the two mysterious-card calls do. The training and preview calls
    // pass ANALYTIC_BACKGROUND_REQUEST.
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
    
  public virtual HttpRequest trainCard(Hashtable p_postData, ICallable p_callback) {
    // The method name and the path constant differ: trainCard posts to TRAIN_PLAYER. Trace the
    // server route by the constant, not by the method name.
    string _url = Environment.getServiceURL() + GameServerPath.TRAIN_PLAYER;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest previewEvolve(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.PREVIEW_EVOLVE;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest previewTrain(Hashtable p_postData, ICallable p_callback) {
    // PREVIEW_TRIAN must keep the spelling it has in GameServerPath, or this line stops compiling.
    string _url = Environment.getServiceURL() + GameServerPath.PREVIEW_TRIAN;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getMysteriousCard(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.MYSTERIOUS_CARDS;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest openMysteriousCard(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.OPEN_MYSTERIOUS_CARD;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
}
