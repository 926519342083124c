/*
 * Fetches the user's cards with cardState 1 and loads them into the user's deck. It then moves to
 * the state queued after GET_LINEUP, or calls exit itself when nothing is queued.
 */
using System.Collections;

[System.Serializable]
public class GetLineupState : GameAPIState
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
    // This mirrors GetDeckState, which asks for cardState 2. The same number 1 is passed to
    // deck.assignVo below.
    parameters["cardState"] = 1;
    ServiceLayer.getService().getCards(parameters,new StringCallback(onCallFinish));
  }
  public override void update(GameController p_gameController,int p_time)
  {
    base.update(p_gameController,p_time);
    if(m_callFinished)
    {
      string nextState = p_gameController.takeState(GameState.GET_LINEUP);
      if(null != nextState)
      {
        p_gameController.changeState(nextState);
      }else
      {
        exit(p_gameController);
      }
    }
  }
  public override void exit(GameController p_gameController)
  {
    base.exit(p_gameController);
  }
  private void onCallFinish(string p_string)
  {
      Hashtable json = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
  
      Hashtable jsonResponse = json["jsonResponse"] as Hashtable;
      Hashtable response = jsonResponse["response"] as Hashtable;
      int statusCode = int.Parse(jsonResponse["statusCode"].ToString());
      if(statusCode == ServiceLayer.SERVER_SUCCESS)
      {
          (m_game.user as User).deck.assignVo(response,1);
          // Only a successful status ends the wait; any other reply leaves update polling.
          m_callFinished = true;
      }
  }
}
