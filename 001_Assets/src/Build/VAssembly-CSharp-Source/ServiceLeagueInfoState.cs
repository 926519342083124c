/*
 * Requests league info for the leagueId held in BaseService.apiData. On success it replaces the
 * shared apiData contents with the returned league info. update waits for the reply, then changes
 * to the state queued after GET_LEAGUEINFO and disposes the loading screen.
 */
using System.Collections;

[System.Serializable]
public class GetLeagueInfoState : GameAPIState
{
    private Game m_game;
    private bool m_callFinished;
    public override void enter(GameController p_gameController)
    { 
        base.enter(p_gameController); 
        m_callFinished = false; 

        m_game = p_gameController.game as Game;
        Hashtable parameters = new Hashtable();
        parameters["userId"] = m_game.user.userId;
        // The leagueId must already be in apiData before this state is entered; it is passed
        // through unchanged.
        parameters["leagueId"] = BaseService.apiData["leagueId"];
        ServiceLayer.getService().getLeagueInfo(parameters,new StringCallback(onCallFinish)); 
    }
    public override void update(GameController p_gameController,int p_time)
    {
        base.update(p_gameController,p_time);
        
        if(m_callFinished)
        {
            string nextState = p_gameController.takeState(GameState.GET_LEAGUEINFO);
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
        base.exit(p_gameController);
        m_game = null;
    }
    private void onCallFinish(string p_string)
    { 
        // exit sets m_game to null, and the reply is handled only while m_game passes this test.
        if(m_game)
        {
            // The flag is set before parsing, so the state advances on any status once a reply is
            // handled.
            this.m_callFinished = true;
  
        Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
  
        Hashtable jsonResponse = json["jsonResponse"] as Hashtable;
        Hashtable response = jsonResponse["response"] as Hashtable;
        int statusCode = int.Parse(jsonResponse["statusCode"].ToString()); 
        if(statusCode == ServiceLayer.SERVER_SUCCESS)
        {
            if(response != null)
            {
                // Clear removes every other key, including the leagueId read in enter, leaving
                // only leagueInfo.
                BaseService.apiData.Clear();
                BaseService.apiData["leagueInfo"] = response;
            }
        }
        }
    }
}
