/*
 * Loads club data for the club flow. enter asks for the user's own club when the user is marked as
 * in a club, and for recommended clubs otherwise. Each reply handler decides the next step by
 * linking GET_CLUBDATA to follow-up states on the controller, then sets m_callFinished. update
 * sees the flag, and exitState takes the linked state, changes to it and disposes the loading
 * screen. The request handle is kept in m_call so exit can dispose it.
 */
using System;
using System.Collections;

[System.Serializable]
public class GetClubState : GameAPIState
{
    private GameController m_gameController;
    private Game m_game;
    private bool m_callFinished;
    private HttpRequest m_call;
    public override void enter(GameController p_gameController)
    {
        base.enter(p_gameController);
        
        this.m_callFinished = false;
        m_gameController = p_gameController;
        m_game = p_gameController.game as Game;
        
        // hasInClub only chooses which request is sent; either reply can correct the flag, and in
        // that case the flow is routed to GOTO_CLUB.
        if(m_game.user.hasInClub)
            getUserClub();
        else
            getRecommendClub();
    }
    private void getRecommendClub()
    {
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        // lastDate is the current local time converted to a long and sent as text; flag is sent as
        // the string "true".
        parameters["lastDate"] = ""+TimeUtil.convertDateTime2long(DateTime.Now);
        parameters["flag"] = "true";
        
        m_call = ServiceLayer.getService().recommendClub(parameters,new StringCallback(onGetRecommendClub));
    }
    private void getUserClub()
    {
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        
        m_call = ServiceLayer.getService().getUserClub(parameters,new StringCallback(onGetUserClub));
    }
    public override void update(GameController p_gameController,int p_time)
    {
        base.update(p_gameController,p_time);
		
        // Both branches do the same thing: the state is left once either reply handler has set
        // m_callFinished.
        if(m_game.user.hasInClub)
        {
            if(m_callFinished)
            {
                exitState(p_gameController);
            }
        }
        else
        {
            if(m_callFinished)
            {
                exitState(p_gameController);
            }
        }
    }
    /// <summary>
    /// This method is virtual so a subclass can change how the state is left. If nothing was linked
    /// after GET_CLUBDATA, no state change happens, but the loading screen is still disposed.
    /// </summary>
    public virtual void exitState(GameController p_gameController)
    {
        //检查下个流程
        string nextState = p_gameController.takeState(GameState.GET_CLUBDATA);
        if(null != nextState)
        {
            p_gameController.changeState(nextState);
        }
        if(null != m_loadScreen)
        {
            m_loadScreen.dispose();
        }
    }
    public override void exit(GameController p_gameController)
    {
    	if(m_call != null) m_call.dispose();
        base.exit(p_gameController);
        m_game = null;
    }
    private void onGetRecommendClub(string p_string)
  {
      Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
  
      //返回status和response
      Hashtable jsonResponse = json["jsonResponse"] as Hashtable;
      Hashtable response = jsonResponse["response"] as Hashtable;
      int statusCode = int.Parse(jsonResponse["statusCode"].ToString());
      if(statusCode == ServiceLayer.SERVER_SUCCESS)
      {
          if(response != null)
          {
              // The recommended club list is stored on the user's club before clubInfoVo is
              // checked, so the list is kept even when that block is absent.
              m_game.user.club.recommendClub = (UnityScript.Lang.Array)(response["clubVos"] as ArrayList).ToArray();
              if(response["clubInfoVo"] != null)
              {
                  ClubVo clubVo = m_game.user.club;
                  Hashtable clubInfoVo = response["clubInfoVo"] as Hashtable;
                  // The creation requirements are parsed from their string forms, so a missing key
                  // in clubInfoVo throws here.
                  clubVo.createNeedDiamond = int.Parse(clubInfoVo["diamond"].ToString());
                  clubVo.createNeedVipLv = int.Parse(clubInfoVo["vipLevel"].ToString());
                  clubVo.recommendResetTime = long.Parse(clubInfoVo["recommendSeconds"].ToString());
                  clubVo.createNeedTeamLv = int.Parse(clubInfoVo["teamLevel"].ToString());
                  bool isInClub = bool.Parse(clubInfoVo["joinClub"].ToString());
                  
                  // The server reports that the user already belongs to a club. The local flag is
                  // corrected and the flow goes to GOTO_CLUB without reading the location.
                  if(isInClub)
                  {
                      m_game.user.hasInClub = true;
                      m_gameController.connectState(GameState.GET_CLUBDATA,GameState.GOTO_CLUB);
                      this.m_callFinished = true;
                      return;
                  }
                  
                  Hashtable location = response["userLocationVo"] as Hashtable; 
                  if(location != null)
                  {
          			  // A location supplied by the server fills the static GPS fields and records
          			  // the server as the source. This lets the flow skip the USER_LOCATION step.
          			  GPS.success = true;
          			  GPS.street = location["street"].ToString();
          			  GPS.admName = location["admName"].ToString();
          			  GPS.admCode = location["admCode"].ToString();
          			  GPS.status = 0;
          			  GPS.from = GPS.FOME_SERVER;
                      
                      //先开界面，再请求列表
                      m_gameController.connectState(GameState.GET_CLUBDATA,GameState.SCREEN_CLUB);
          			  m_gameController.connectState(GameState.SCREEN_CLUB,GameState.FADE_IN_STATE);
                  }
                  else
                  {
                      //先请求定位，再请求列表，再开界面
	                  m_gameController.connectState(GameState.GET_CLUBDATA,GameState.USER_LOCATION);
	                  m_gameController.connectState(GameState.USER_LOCATION,GameState.SCREEN_CLUB);
	                  m_gameController.connectState(GameState.SCREEN_CLUB,GameState.FADE_IN_STATE);
                  }
              }
              // If clubInfoVo is missing, nothing is linked after GET_CLUBDATA, so exitState makes
              // no state change.
              this.m_callFinished = true;
          }
      }
      else if(ServiceLayer.ILLEAGAL_CHARACTER == statusCode)
    {
      // Only the illegal-character status shows a popup; other failure codes show nothing.
      ErrorPopup2 errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
      errorPopup.showIcon(false);
      errorPopup.setContent(Localization.getString("TXT_CHAT_ILLEAGALCHARACTER"));
    }
      // This line is reached on every path that does not return early, so a failed status still
      // lets update leave the state.
      this.m_callFinished = true;
    }
    private void onGetUserClub(string p_string)
  {
    try{
      Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
  
      //返回status和response
      Hashtable jsonResponse = json["jsonResponse"] as Hashtable;
      Hashtable response = jsonResponse["response"] as Hashtable;
      int statusCode = int.Parse(jsonResponse["statusCode"].ToString());
      if(statusCode == ServiceLayer.SERVER_SUCCESS && response != null)
      {
          int clubId = int.Parse(response["clubId"].ToString());
          // A clubId of 0 means the user is not in a club after all. The flag is cleared and the
          // flow goes to GOTO_CLUB.
          if(clubId == 0){
              m_game.user.hasInClub = false;
              m_gameController.connectState(GameState.GET_CLUBDATA,GameState.GOTO_CLUB);
              this.m_callFinished = true;
              return;
          }
          
          // Otherwise the whole response is copied into the user's club, and the club screen is
          // opened followed by a fade-in.
          m_game.user.club.assignVo(response);
          m_gameController.connectState(GameState.GET_CLUBDATA,GameState.SCREEN_CLUB);
          m_gameController.connectState(GameState.SCREEN_CLUB,GameState.FADE_IN_STATE);
          this.m_callFinished = true;
      }
      // This line also covers a failed status or a missing response, where no next state is
      // linked.
      this.m_callFinished = true;
    }catch(Exception)
    {
        // A parse error still ends the wait so the state can leave. Nothing has been linked, so no
        // next state is taken.
        this.m_callFinished = true;
    }
  }
}
