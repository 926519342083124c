/*
 * Fetches recommended clubs for the current user when the state is entered, sending the user id,
 * the current time as a long, and a "false" flag, and keeping the request handle. The callback
 * decodes the JSON reply and, on success with a response, stores the clubVos array on the user's
 * club and passes it to the before-in-club screen if that screen is found. Update polls the flag
 * the callback sets, then switches to any state queued under GET_RECOMMEND_CLUB and disposes the
 * loading screen. Exit disposes the request and clears the game reference.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GetRecommendClubState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;
	private HttpRequest m_call;
	public GetRecommendClubState(){}
	
	public override void enter( GameController p_gameController )
	{
		base.enter( p_gameController );
		
		m_callFinished = false;
		m_game = p_gameController.game;
		getRecommendClub();
	}
	
	private void getRecommendClub()
	{		
		Hashtable post				= new Hashtable();
		post[ "userId" ]				= m_game.user.userId;
		// lastDate is sent as the decimal string of the converted current local time.
		post[ "lastDate" ]				= "" + TimeUtil.convertDateTime2long(System.DateTime.Now);
		post[ "flag" ]					= "false";
		
		m_call = ServiceLayer.getService().recommendClub( post, new StringCallback(onGetRecommendClub) );		
	}
	
	public override void update( GameController p_gameController, int p_time )
	{
		base.update( p_gameController, p_time );
		
		if(m_callFinished)
		{
			string _state = p_gameController.takeState( GameState.GET_RECOMMEND_CLUB );
			// If nothing is queued under this key, no state change is made here.
			if( _state != null ) p_gameController.changeState( _state );
			
			if(null != m_loadScreen)
				m_loadScreen.dispose();
		}
	}
	
	public override void exit( GameController p_gameController ) 
	{ 
		if(m_call != null)
			m_call.dispose();
		
		base.exit( p_gameController );
		
		m_game = null;
	}
	
	private void onGetRecommendClub( string str )
	{
		Hashtable _data = MiniJSON.MiniJSON.jsonDecode( str ) as Hashtable;	
		Hashtable _jsonResponse = _data[ "jsonResponse" ] as Hashtable;
		Hashtable _response = _jsonResponse[ "response" ] as Hashtable;
		int _statusCode = UnityBuiltins.parseInt(_jsonResponse[ "statusCode" ].ToString());
		BeforeInClubScreen _beforeInClubScreen = null;
				
		// A failure status or a missing response skips the data update, yet the call is still
		// marked finished below, so update still moves on.
		if(_statusCode == ServiceLayer.SERVER_SUCCESS && _response != null)
		{
			m_game.user.club.recommendClub = (UnityScript.Lang.Array)(_response[ "clubVos" ] as ArrayList).ToArray();
			
			_beforeInClubScreen = m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen;
			if(_beforeInClubScreen != null)
				_beforeInClubScreen.showRecommendPanel((UnityScript.Lang.Array)(_response[ "clubVos" ] as ArrayList).ToArray());
		}
		m_callFinished = true;
	}	
}
