/*
 * Either upgrades the user's club or fetches the conditions for upgrading, depending on a flag in
 * BaseService.apiData. Each path starts one service call and keeps it in m_call. Its callback sets
 * m_callFinished, and update then moves to the next queued state and disposes the base state's
 * loading screen. exit disposes any request still held.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UpgradeClubState : GameAPIState
{
	private const int INFO_POPUP_SCREEN = 41;

	private Game m_game;
	private bool m_callFinished;
	private HttpRequest m_call;
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		// Only the string "true" selects the upgrade; any other value, or a missing key, fetches
		// the conditions.
		if("true".Equals(BaseService.apiData["upgrade"]))
				upgrade();
		else
			getUpgradeCondition();
	}
	
	
	private void getUpgradeCondition()
  {
  	Hashtable apiObject = new Hashtable();
  	apiObject["clubId"]  = m_game.user.club.clubId;
    m_call = ServiceLayer.getService().getUpgradeClub(apiObject, new StringCallable(onGetUpgradeFinish));
  }
  
  private void upgrade()
  {
  	Hashtable apiObject = new Hashtable();
  	// The club id is sent as a string here, while the conditions request sends it unchanged.
  	apiObject["clubId"]  = string.Empty + m_game.user.club.clubId;
  	apiObject["userId"]  = m_game.user.userId;
    m_call = ServiceLayer.getService().upgradeClub(apiObject, new StringCallable(onUpgradeFinish));
  }
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
	
		if(m_callFinished)
		{
			string nextState = p_gameController.takeState(GameState.UPGRADE_CLUB);
			if(null != nextState)
				p_gameController.changeState(nextState);
			if(null != m_loadScreen)
				m_loadScreen.dispose();
		}
		
	}
	
	public override void exit(GameController p_gameController)
  {
		if(m_call != null)
			m_call.dispose();
			
  	base.exit(p_gameController);
  	m_game = null;
  }
  
  
   private void onGetUpgradeFinish(string p_string)
  {
  	Hashtable result = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
  	
   	Hashtable resultObject = result["jsonResponse"] as Hashtable;
   	Hashtable apiData = resultObject["response"] as Hashtable;
   	
  	int status = int.Parse(resultObject["statusCode"].ToString());
		if(ServiceLayer.SERVER_SUCCESS == status)
			{
				// The conditions reply is shown in a popup added to the current UI layer. A null
				// response shows nothing but still ends the call.
				if(null != apiData)
				{
					UpgradeConditionPopUp popup = new UpgradeConditionPopUp(m_game);
					popup.initData(apiData);
					popup.fixX();
					m_game.getUI().currentLayer.addElement(popup);
				}
			}
		m_callFinished = true;
  }
  
  private void onUpgradeFinish(string p_string)
  {
  	Hashtable result = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
   	Hashtable resultObject = result["jsonResponse"] as Hashtable;
  	bool upgradeSuccess = false;
  	if(null != resultObject["response"])
  		upgradeSuccess = bool.Parse(resultObject["response"].ToString());
  		
  	int status = int.Parse(resultObject["statusCode"].ToString());
  	if(ServiceLayer.SERVER_SUCCESS == status)
			{
				UpgradeConditionPopUp popup = m_game.getUI().findScreenByName("upgradeConditionPopUp") as UpgradeConditionPopUp;
				if(popup != null)
					popup.dispose();
				// Club fields are updated locally. The coin cost and extra team slots come from
				// BaseService.apiData, which must already hold needCoin and addTeamMum. For
				// example, level 3, coin 1000, needCoin 400, maxTeamNum 5 and addTeamMum 2 give
				// level 4, coin 600 and maxTeamNum 7.
				int level = m_game.user.club.clubLevel;
				int maxTeamNum = m_game.user.club.maxTeamNum;
				int popularity = m_game.user.club.popularity;
				int coin = m_game.user.club.coin;
				m_game.user.club.clubLevel = level + 1;
				int costIGC = int.Parse(BaseService.apiData["needCoin"].ToString());
				m_game.user.club.coin = coin - costIGC;
				int addTeamMum = int.Parse(BaseService.apiData["addTeamMum"].ToString());
				m_game.user.club.maxTeamNum= maxTeamNum + addTeamMum;
				ClubScreen clubScreen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
				if(clubScreen != null)
					clubScreen.updateClubInfo();
				InfoPopup popupInfo = m_game.getUI().showScreenOver(INFO_POPUP_SCREEN) as InfoPopup;
				popupInfo.setContent("恭喜，您的球会成功升级至"+m_game.user.club.clubLevel+"级");
				m_callFinished = true;
			}
  	if(13013 == status)
  	{
  		m_callFinished = true;
  	}
  	if(13012 == status)
  	{
  		 m_callFinished = true;
  	}
  	// The flag ends up set whatever the status, so update leaves this state after any reply that
  	// parses.
  	m_callFinished = true;
  	
  }
  

}
