/*
 * Sends the club notice text stored in BaseService.apiData for the user, then reports the result
 * to the club screen or shows an error popup. The callback sets m_callFinished before any parsing,
 * so update moves on to the next queued state even when the reply cannot be decoded.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UpdateClubNotice : GameState
{
	private const int ERROR_POPUP_SCREEN = 42;

	private Game m_game;
	private bool m_callFinished;
	
	public override void enter (GameController p_gameController)
  {
  	base.enter(p_gameController);
  	
  	m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable apiObject = new Hashtable();
		apiObject["userId"] = m_game.user.userId;
		apiObject["content"] = BaseService.apiData["noticeContent"];
		ServiceLayer.getService().updateNotice(apiObject, new StringCallable(onCallFinish));
  }
  
   public override void update (GameController p_gameController, int p_time)
   {
   	base.update(p_gameController, p_time);
   	
   	if(m_callFinished)
   	{
   		string nextState = p_gameController.takeState(GameState.CLUB_UPDATENOTICE);
  		if(null != nextState)
				p_gameController.changeState(nextState);
   	}
   }
   
  private void onCallFinish(string p_string)
  {
  	m_callFinished = true;
  	Hashtable result = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
  	if(null == result)
   		  return;
   		  
   	Hashtable resultObject = result["jsonResponse"] as Hashtable;
   	if(null == resultObject)
   			return;
   		  
  	object o = resultObject["response"];
  	int status = int.Parse(resultObject["statusCode"].ToString());
		ErrorPopup2 popup;
		if(ServiceLayer.SERVER_SUCCESS == status)
			{
				if(null != o)
				{
					// The response must be the text of a bool. The club screen hears of it only
					// when that screen is open.
					bool successOrFail = bool.Parse(o.ToString());
					ClubScreen clubScreen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
					if(clubScreen != null)
						clubScreen.updateNoticeFinish(successOrFail);
				}
			}
		else if(ServiceLayer.ILLEAGAL_CHARACTER == status)
			{
				popup = m_game.getUI().showScreenOver(ERROR_POPUP_SCREEN) as ErrorPopup2;
				popup.showIcon(false);
				popup.setContent(Localization.getString("TXT_CHAT_ILLEAGALCHARACTER"));
			}
		else
			{
				// Any other status shows the generic failure text followed by the status code.
				popup = m_game.getUI().showScreenOver(ERROR_POPUP_SCREEN) as ErrorPopup2;
				popup.setContent("发送失败！ Error Code" + status);
			}
			
  }
  
  public override void exit(GameController p_gameController)
  {
  	base.exit(p_gameController);
  	// If the state is left before the reply arrives, m_game is kept so the late callback can still
  	// reach the UI.
  	if(m_callFinished)
  		m_game = null;
  }
  
}
