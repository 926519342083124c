/*
 * Fetches the user's profile and copies its club membership and VIP data into the user, then moves
 * to the state queued after GET_MYPROFILE. The reply handler marks the call finished first, so
 * null or malformed replies still let update advance. On success it also refreshes an open profile
 * screen.
 */
using System.Collections;

[System.Serializable]
public class GetMyProfileState : GameState
{
  private Game m_game;
  private bool m_callFinished;
  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    m_game = p_gameController.game as Game;
    m_callFinished = false;
    Hashtable parameters = new Hashtable();
    parameters["userId"] = m_game.user.userId;
    ServiceLayer.getService().getMyProfile(parameters,new StringCallback(onCallFinish));
  }
  public override void update(GameController p_gameController,int p_time)
  {
    base.update(p_gameController,p_time);
    if(m_callFinished)
    {
      string nextState = p_gameController.takeState(GameState.GET_MYPROFILE);
      if(null != nextState)
      {
        p_gameController.changeState(nextState);
      }
    }
  }
  public override void exit(GameController p_gameController)
  {
    base.exit(p_gameController);
  }
  private void onCallFinish(string p_string)
  {
    // The flag is set before any check, so each early return below still ends the wait.
    this.m_callFinished = true;
    if(p_string == null) return;
    Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
    
    if(json == null) return;

    //返回status和response
    Hashtable jsonResponse = json["jsonResponse"] as Hashtable;
    if(null == jsonResponse) return;
    
    Hashtable response = jsonResponse["response"] as Hashtable;
    int statusCode = int.Parse(jsonResponse["statusCode"].ToString());
    if(statusCode == ServiceLayer.SERVER_SUCCESS)
    {
        //{personalClubInfoVo:{clubId,clubName,clubLevel}ontribution:false} 
        Hashtable clubObject = response["personalClubInfoVo"] as Hashtable;
        // A missing personalClubInfoVo is read as not being in a club. The club's old id, name and
        // level are left as they were.
        if(null == clubObject){
            m_game.user.hasInClub = false;
        }else
        {
            m_game.user.hasInClub = true;
            // Each field is copied only when Boo's ToBool accepts it, so a missing (null) value
            // keeps the club's current one.
            if(Boo.Lang.Runtime.RuntimeServices.ToBool(clubObject["clubId"])) m_game.user.club.clubId = int.Parse(clubObject["clubId"].ToString());
            if(Boo.Lang.Runtime.RuntimeServices.ToBool(clubObject["clubName"])) m_game.user.club.clubName = clubObject["clubName"].ToString();
            if(Boo.Lang.Runtime.RuntimeServices.ToBool(clubObject["clubLevel"])) m_game.user.club.clubLevel = int.Parse(clubObject["clubLevel"].ToString());
        }
        
        Hashtable vipVo = response["vipVo"] as Hashtable;
        // vipVo is replaced only when the response contains it.
        if(null != vipVo) m_game.user.assistant.vipVo = vipVo;
        // The profile screen is looked up among the over-screens rather than the normal screen
        // list.
        MyProfileScreen profileScreen = m_game.getUI().findOverScreenByName("myProfileScreen") as MyProfileScreen;
        if(null != profileScreen) profileScreen.refreshData();
    }
  }
}
