/*
 * Requests regular-league progress for BaseService.apiData["leagueId"]. On a successful reply with
 * a body, it replaces all of apiData with that response under "regularLeague". Each reply that
 * arrives before exit marks the call finished, so update changes to a state queued for
 * GET_REGULARLEAGUE and disposes the loading screen. exit clears m_game so that later replies are
 * ignored.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class GetRegularLeagueState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;

	public GetRegularLeagueState() {}

	public override void enter( GameController p_gameController )
	{
		base.enter( p_gameController );
		
		m_callFinished = false;
		m_game = p_gameController.game;
		
		Hashtable _params = new Hashtable();
		_params["userId"] = m_game.user.userId;
		// leagueId is read at entry, so callers set it beforehand, and a successful reply's clear
		// removes it.
		_params["leagueId"] = BaseService.apiData["leagueId"];
		
		ServiceLayer.getService().leagueProgress(_params, new StringCallback(onCallFinish));
	}

	public override void update( GameController p_gameController, int p_time )
	{
		base.update( p_gameController, p_time );
		
		if(m_callFinished)
		{
			string _state = p_gameController.takeState( GameState.GET_REGULARLEAGUE );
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
			
			if(_statusCode == ServiceLayer.SERVER_SUCCESS && _response != null)
			{
				BaseService.apiData.Clear();
				BaseService.apiData["regularLeague"] = _response;				
			}
		}
		
	}
	
}
