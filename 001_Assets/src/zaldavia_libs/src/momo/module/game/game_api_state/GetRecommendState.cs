/*
 * Requests the user's recommendation data, stores a successful response as the only entry of
 * BaseService.apiData under "recommendData", and shows it on the reward screen when that screen is
 * found by name. onCallFinish ignores replies after exit has cleared m_game. Otherwise it marks
 * the call finished whatever the status, and update then changes to a queued state and disposes
 * the loading screen.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class GetRecommendState : GameAPIState
{	
	private Game m_game;
	private bool m_callFinished;

	public GetRecommendState() {}

	public override void enter( GameController p_gameController )
	{
		base.enter( p_gameController );
		
		m_callFinished = false;
		m_game = p_gameController.game;
		
		Hashtable _params = new Hashtable();
		_params[ "userId" ] = m_game.user.userId;
		
		ServiceLayer.getService().getRecommend(_params, new StringCallback(onCallFinish) );
	}

	public override void update( GameController p_gameController, int p_time )
	{
		base.update( p_gameController, p_time );
		
		if(m_callFinished)
		{
			string _state = p_gameController.takeState( GameState.GET_RECOMMEND );
			if( _state != null ) p_gameController.changeState( _state );
			
			if(null != m_loadScreen)
				m_loadScreen.dispose();
		}
	}
	
	public override void exit( GameController p_gameController )
	{		
		base.exit( p_gameController );
		
		m_game = null;
	}

	private void onCallFinish(string str)
	{
		if(m_game)
		{
			m_callFinished = true;
			
			Hashtable _data = MiniJSON.MiniJSON.jsonDecode(str) as Hashtable;	
			Hashtable _jsonResponse = _data[ "jsonResponse" ] as Hashtable;
			Hashtable _response = _jsonResponse[ "response" ] as Hashtable;			
			int _statusCode = UnityBuiltins.parseInt(_jsonResponse[ "statusCode" ].ToString());
				
			UserRewardScreen _userRewardScreen = null;
			// Both a success code and a non-null response are required, otherwise the existing
			// apiData contents stay untouched.
			if(_statusCode == ServiceLayer.SERVER_SUCCESS && _response != null)
			{
				BaseService.apiData.Clear();	//計算前清除舊資料
				BaseService.apiData[ "recommendData"] = _response;
				
				_userRewardScreen = m_game.getUI().findScreenByName("UserRewardScreen") as UserRewardScreen;
				if(_userRewardScreen != null)
					_userRewardScreen.showRecommend(_response);
			}
		}
		
	}
	
}
