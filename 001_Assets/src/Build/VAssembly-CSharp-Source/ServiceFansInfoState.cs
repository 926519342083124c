/*
 * Fetches the current user's fan info on enter and waits in update until the callback sets a flag,
 * then switches to a queued next state or else the fan info screen.
 */
using System.Collections;

[System.Serializable]
public class GetFansInfoState : GameAPIState
{
  private Game m_game;
  private bool m_callFinished;
  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    m_game = p_gameController.game as Game;
    // Reset on each entry so a re-entered state waits for its own new call, not one that finished
    // earlier.
    m_callFinished = false;
    Hashtable parameters = new Hashtable();
    parameters["userId"] = m_game.user.userId;
    ServiceLayer.getService().getFansInfo(parameters,new StringCallback(onCallFinish));
  }
  public override void update(GameController p_gameController,int p_time)
  {
    base.update(p_gameController,p_time);
    
    if(m_callFinished)
    {
      string nextState = p_gameController.takeState(GameState.GET_FANSINFO);
      if(null != nextState)
      {
        p_gameController.changeState(nextState);
      }else
      {
        p_gameController.changeState(GameState.SCREEN_FANSINFO);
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
      // Only a success status stores the response for the screen to read.
      if(statusCode == ServiceLayer.SERVER_SUCCESS)
      {
          FansInfoScreen.s_fansInfo = response;
      }
      // Set even on a failed status so the state still moves on; the screen then keeps whatever
      // fan info it held before.
      m_callFinished = true;
  }
}
