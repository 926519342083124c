/*
 * Builds HTTP requests for the club endpoints of the game server, plus one geocoding lookup, and
 * registers them. Every method except getGeocode joins Environment.getServiceURL() with a
 * GameServerPath constant; getGeocode uses a fixed address of the public Google Maps geocoding
 * service. Each method wraps the URL, the caller's post data and callback in an HttpRequest bound
 * to the shared RemoteService, registers it through addCall, and returns it so the caller keeps a
 * handle. The methods differ only in path and in the DataLogStatus passed:
 * ANALYTIC_BACKGROUND_REQUEST, NON_ANALYTIC, or none, which leaves the choice to the constructor.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class ClubProxy
{
  /// <summary>
  /// The single service that every request in this class is built with and registered on. It is set
  /// once by the constructor and not checked for null.
  /// </summary>
  private RemoteService m_service;
  
  public ClubProxy(RemoteService p_service) {
    m_service = p_service;
  }
  
  /// <summary>
  /// This is the only method here whose URL does not come from Environment.getServiceURL(), so
  /// switching the server environment leaves its target unchanged. The post data goes to that
  /// external service exactly as the caller built it.
  /// </summary>
  public virtual HttpRequest getGeocode(Hashtable p_postData, ICallable p_callback) {
    string _url = "https://maps.google.com/maps/api/geocode/json";
    
    // Registered on the same RemoteService as the game-server calls, so it is handled alongside
    // them.
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  /// <summary>
  /// Passes ANALYTIC_BACKGROUND_REQUEST. Most calls in this class that change club state do the
  /// same.
  /// </summary>
  public virtual HttpRequest createClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CREATE_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
  
  /// <summary>
  /// Passes NON_ANALYTIC, like the other fetch-style calls such as getClubDetail, getUserClub and
  /// getClubMember.
  /// </summary>
  public virtual HttpRequest recommendClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.RECOMMEND_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  /// <summary>
  /// The URL carries no query, so any name to search for must travel in p_postData.
  /// </summary>
  public virtual HttpRequest searchClubByName(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SEARCH_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
  
  /// <summary>
  /// Posts to CLUB_JOINREQUEST. joinResponse and clubResponse further down post to separate paths.
  /// </summary>
  public virtual HttpRequest requestJoinClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_JOINREQUEST;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getClubDetail(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_DETAIL;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest getUserClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.USER_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getClubMember(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_MEMBER;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest getClubMarket(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_MARKET;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  /// <summary>
  /// No DataLogStatus is passed. signClubCard and sellCardAtClub do the same, so all three use the
  /// four-argument constructor's choice.
  /// </summary>
  public virtual HttpRequest buyClubItem(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.BUY_CLUB_ITEM;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest signClubCard(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SIGN_CLUB_CARD;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;    
  }

  /// <summary>
  /// The method name and the constant differ: getClubCard posts to CLUB_CARD_MARKET, while
  /// getClubMarket posts to CLUB_MARKET.
  /// </summary>
  public virtual HttpRequest getClubCard(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_CARD_MARKET;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;    
  }

  public virtual HttpRequest sellCardAtClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_SELL_CARD;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback);
    m_service.addCall(_request);
    
    return _request;
  }

  /// <summary>
  /// clubDonate and donateClub are separate endpoints. This one posts to CLUB_DONATE with
  /// NON_ANALYTIC; donateClub posts to CLUB_USER_DONATE with ANALYTIC_BACKGROUND_REQUEST. Choose
  /// between them by path, not by name.
  /// </summary>
  public virtual HttpRequest clubDonate(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_DONATE;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;
  }
  
  public virtual HttpRequest donateClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_USER_DONATE;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest quitClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.QUIT_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }

  /// <summary>
  /// upgradeClub posts to UPGRADE_CLUB with ANALYTIC_BACKGROUND_REQUEST, while getUpgradeClub below
  /// uses GET_UPGRADE_CLUB with NON_ANALYTIC. Neither call depends on the other.
  /// </summary>
  public virtual HttpRequest upgradeClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.UPGRADE_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;
  }

  public virtual HttpRequest getUpgradeClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GET_UPGRADE_CLUB;
    
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;    
  }

  /// <summary>
  /// From here to the end of the class, the URL and the request are built without a blank line
  /// between them; the steps are the same as in the methods above.
  /// </summary>
  public virtual HttpRequest clubSignIn(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_SIGNIN;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;    
  }
  
  public virtual HttpRequest requestInteraction(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_REQUEST;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;    
  }
  
  public virtual HttpRequest settingClubMember(Hashtable p_postData, ICallable p_callback) {
    // MEMBER_SETING must keep the spelling it has in GameServerPath for this line to compile.
    string _url = Environment.getServiceURL() + GameServerPath.MEMBER_SETING;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;    
  }
  
  public virtual HttpRequest resetCooldown(Hashtable p_postData, ICallable p_callback) {
    // The method name and the constant differ: resetCooldown posts to CLUB_REST_COOLDOWN.
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_REST_COOLDOWN;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;        
  }

  /// <summary>
  /// The URL carries no coordinates; any location for the nearby search must come in p_postData.
  /// saveUserLocation sends location data to its own path.
  /// </summary>
  public virtual HttpRequest nearbyClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.NEARBY_CLUB;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;            
  }

  /// <summary>
  /// Reads use CLUB_MESSAGE with NON_ANALYTIC. Sending to the club goes through sendClubMessage,
  /// which posts to CLUB_CHAT, a different path.
  /// </summary>
  public virtual HttpRequest getClubMessage(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_MESSAGE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;            
  }
  
  public virtual HttpRequest sendClubMessage(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_CHAT;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;                
  }

  public virtual HttpRequest joinResponse(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_JOINRESPONSE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;                    
  }
  
  public virtual HttpRequest clubResponse(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_RESPONSE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;    
  }
  
  /// <summary>
  /// Nothing here links clubMatchStart and clubMatchEnd. Each is an independent request, so issuing
  /// both, and in order, is up to the caller.
  /// </summary>
  public virtual HttpRequest clubMatchStart(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_STARTMATCH;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;        
  }
  
  public virtual HttpRequest clubMatchEnd(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_ENDMATCH;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;            
  }
  
  /// <summary>
  /// The chat-room calls split their status: opening a room and reading its messages pass
  /// NON_ANALYTIC, while sendChatMessage passes ANALYTIC_BACKGROUND_REQUEST.
  /// </summary>
  public virtual HttpRequest openChatRoom(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.OPEN_CHATROOM;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;                
  }
  
  public virtual HttpRequest chatRoomMessage(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CHATROOM_MESSAGE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;    
  }
  
  public virtual HttpRequest sendChatMessage(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SEND_CHAT_MESSAGE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;    
  }

  /// <summary>
  /// The speaker and system message calls each post to their own GameServerPath constant and both
  /// pass NON_ANALYTIC.
  /// </summary>
  public virtual HttpRequest getSpeakerMessage(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GET_SPEAKER_MESSAGE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;        
  }
  
  public virtual HttpRequest getSystemMessage(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.GET_SYSTEM_MESSAGE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.NON_ANALYTIC);
    m_service.addCall(_request);
    
    return _request;                    
  }

  public virtual HttpRequest saveUserLocation(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.SAVE_USER_LOCATION;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;                        
  }
  
  public virtual HttpRequest updateNotice(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_NOTICE_UPDATE;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;                            
  }
  
  /// <summary>
  /// Despite the get prefix, this passes ANALYTIC_BACKGROUND_REQUEST rather than NON_ANALYTIC.
  /// </summary>
  public virtual HttpRequest getClubGift(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_GIFT;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;                                
  }
  
  /// <summary>
  /// disbandClub and quitClub post to separate paths, CLUB_DISBAND and QUIT_CLUB. Both pass
  /// ANALYTIC_BACKGROUND_REQUEST.
  /// </summary>
  public virtual HttpRequest disbandClub(Hashtable p_postData, ICallable p_callback) {
    string _url = Environment.getServiceURL() + GameServerPath.CLUB_DISBAND;
    HttpRequest _request = new HttpRequest(m_service, _url, p_postData, p_callback, DataLogStatus.ANALYTIC_BACKGROUND_REQUEST);
    m_service.addCall(_request);
    
    return _request;                                    
  }
}
