/*
 * Fetches the league NPC data for the user. It parses the league base info and the opponent team
 * into the user and keeps the raw data on the match. The request handle is stored so exit can
 * dispose it. Once the reply is handled, update changes to the state queued after
 * GET_LEAGUENPCINFO and disposes the loading screen.
 */
using System.Collections;

[System.Serializable]
public class GetLeagueNpcInfoState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished;
  private HttpRequest m_call;
    public override void enter(GameController p_gameController)
    { 
        base.enter(p_gameController); 
        m_callFinished = false; 

        m_game = p_gameController.game as Game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        m_call = ServiceLayer.getService().getLeagueNpcInfo(parameters,new StringCallback(onCallFinish)); 
    }
  public virtual void onCallFinish(string p_jsonCallback)
    {  
        Hashtable jsonObject = MiniJSON.MiniJSON.jsonDecode(p_jsonCallback) as Hashtable;
        Hashtable response = jsonObject["jsonResponse"] as Hashtable;
        // The status sits inside jsonResponse, and the payload is read from it only after a
        // success.
        int statusCode = int.Parse(response["statusCode"].ToString());
        if(statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            Hashtable data = response["response"] as Hashtable;
            Hashtable leagueBaseInfo = data["leagueBaseInfo"] as Hashtable; 
            (m_game.user as User).parseLeague(leagueBaseInfo);
            
            Hashtable leagueTeam = data["leagueTeam"] as Hashtable;
            (m_game.user as User).parseOpponent(leagueTeam); 
                
            (m_game.user as User).usePvpOpponent(false);
            
            // 将服务器返回数据，存进Match，以备通讯；
            m_game.getMatch().leagueInfoVo = data;
        }
        // The flag is set on every handled reply, so a failed status still lets the state advance
        // with the user's league data unchanged.
        m_callFinished = true;
    }
    public override void update(GameController p_gameController,int p_time)
    {
        base.update(p_gameController,p_time);
        if(m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.GET_LEAGUENPCINFO);
            if(null!=nextState)
            {
                p_gameController.changeState(nextState);
            }
            if(null != m_loadScreen)
            {
                m_loadScreen.dispose();
            }
        }
    }
    public override void exit(GameController p_gameController)
    {
    	if(m_call != null) m_call.dispose();
        base.exit(p_gameController);
        m_game = null;
    }
}
