/*
 * Asks the game for the latest location and waits until GPS.success is set, giving up after a
 * timeout. update subtracts the wall-clock time since its last call from m_timeleft. Once that
 * reaches zero it marks GPS as done with status 1, so the state can advance.
 */
using UnityEngine;

[System.Serializable]
public class UserLocationState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;
  private HttpRequest m_call;
  private System.DateTime m_now;
	private System.TimeSpan m_timeleft;
	private int TIME_OUT = 2;
	
	public override void enter (GameController p_gameController)
  {
			base.enter(p_gameController);
			m_callFinished = false;
			m_game = p_gameController.game;
			m_now = System.DateTime.Now;
			m_timeleft = DateConverter.instance().convertToTimeSpanInterval(TIME_OUT);
			Debug.Log ("get location");
			m_game.getLatestLocation();
    }

    public override void update(GameController p_gameController, int p_time)
    {
    	bool flag=true;
			base.update(p_gameController, p_time);
			System.DateTime _now = System.DateTime.Now;
				
			System.TimeSpan timeSpan;
			// m_now moves only when the clock has changed, so each elapsed interval is subtracted
			// once.
			if(_now != m_now)
			{
				timeSpan = _now - m_now;
				m_timeleft -= timeSpan;
				if(m_timeleft.TotalSeconds <= 0)
				{
					//time out status is 1
					Debug.Log ("get location time out...");
					GPS.status = 1;
					GPS.success = true;
				}
				
				m_now = _now;
			}
			if(GPS.success == flag)
			{
				string nextState = p_gameController.takeState(GameState.USER_LOCATION);
				if(null != nextState)
					p_gameController.changeState(nextState);
					
				if(null != m_loadScreen)
					m_loadScreen.dispose();
			}
    }

    public override void exit (GameController p_gameController)
    {
    	if(m_call != null)
    		m_call.dispose();
			
    	base.exit(p_gameController);
    	
    	m_game = null;
    }
}
