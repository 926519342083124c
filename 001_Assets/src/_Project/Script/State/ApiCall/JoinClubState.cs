/*
 * Sends a request to join the club in apiData["clubId"], skipping the call when the user is
 * already in a club. On a successful reply, refreshResult updates the cached club list the request
 * came from, chosen by apiData "type" and "p_index", and redraws the matching panel of the
 * pre-club screen. Any reply, success or not, lets update move to the next state.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class JoinClubState : GameAPIState
{
	private CGameBehavior m_game;
	
	
	
	
	
	private bool m_callFinished = false;
	
	private HttpRequest m_call;
	
	public JoinClubState()
	{

	}
	
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		
		m_game = p_gameController.game;
		
		// Already in a club: finish at once without a request.
		if(m_game.user.hasInClub)
		{
			m_callFinished = true;
		}
		else
		joinClub();
	}
	
	private void joinClub()
	{
		var para = new Hashtable();
		para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
		
		// Sent as an int, so the clubId in apiData must be present and its text must parse.
		para[ "clubId" ] = UnityBuiltins.parseInt(BaseService.apiData[ "clubId" ].ToString());


		
		para[ "content" ] = Localization.getString("TXT_LABEL_CLUB_JOIN_TXT");

		
		m_call = ServiceLayer.getService().requestJoinClub(para, new StringCallback(delegate(string p_string)
			{
				onCallFinish(p_string);
			}));
	}
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		if (m_callFinished)
		{
			var nextState = p_gameController.takeState(GameState.JOIN_CLUB);
			if (null != nextState)
				p_gameController.changeState(nextState);
			if (null != m_loadScreen)
				m_loadScreen.dispose();
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		if (m_call != null)
			m_call.dispose();
		
		base.exit(p_gameController);
		
		
		m_game = null;
		
	}
	
	private void onCallFinish(string p_string)
	{

		Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
		
		// The parsed response is only logged; what happens next depends on statusCode alone.
		bool response = false;
		if (null != data[ "response" ])
			response = bool.Parse("" + data[ "response" ]);
		var statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			Debug.Log("l_response " + response);
			
			refreshResult();
			
			m_callFinished = true;
		}
		
		else
		{
			m_callFinished = true;
		}
	}
	
	/// <summary>
	/// type picks the source list: 1 updateRecommendClub, 2 updateSearchClub, 3 updateNearbyClub,
	/// each at p_index and followed by a redraw of that panel. 4 is the detail panel, where apiData
	/// "from" (1 to 3, same mapping) picks the list. Missing type or p_index defaults to -1, which
	/// skips types 1 to 3.
	/// </summary>
	private void refreshResult()
	{
		BeforeInClubScreen backScreen = null;
		var p_index = -1;
		var type = -1;
		if(null != BaseService.apiData[ "p_index" ])
			p_index = UnityBuiltins.parseInt(BaseService.apiData[ "p_index" ].ToString());
		if(null != BaseService.apiData[ "type" ])
			type = UnityBuiltins.parseInt(BaseService.apiData[ "type" ].ToString());
		if(1 == type && p_index >= 0){
			m_game.user.club.updateRecommendClub(p_index);
			
			backScreen = m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen;
			
			if(null != backScreen)
				backScreen.showRecommendPanel2(m_game.user.club.recommendClub);
		}
		
		// Type 2 also hides the recommend panel after showing the search results.
		if(2 == type && p_index >= 0){
			m_game.user.club.updateSearchClub(p_index);
			backScreen = m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen;
			
			if(null != backScreen) {
				backScreen.showSearchResult(m_game.user.club.searchResult);
				backScreen.hideRecommendPanel();
			}
		}
		if(3 == type && p_index >= 0){
			m_game.user.club.updateNearbyClub(p_index);
			
			backScreen = m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen;
			
			if(null != backScreen)
				backScreen.showNearbyClub(m_game.user.club.nearbyClub);
		}
		
		// apiData "from" must be set for type 4, and p_index is passed on without the >= 0 check
		// used above; no list is updated when the screen is not found.
		if(4 == type){
			
			var from = UnityBuiltins.parseInt(BaseService.apiData[ "from" ].ToString());
			backScreen = m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen;
			if(null != backScreen) {
				backScreen.changeDetailPanelState();
				// A from value other than 1, 2 or 3 updates no list.
				switch(from){
					case 1:
						{
							m_game.user.club.updateRecommendClub(p_index);
							break;
						}
					case 2:
						{
							m_game.user.club.updateSearchClub(p_index);
							break;
						}
					case 3:
						{
							m_game.user.club.updateNearbyClub(p_index);
							break;
						}
				}
			}
		}
	}
}
