/*
 * Requests scout data for the current user when the state is entered. The callback stores a
 * successful response on the user's assistant and sets a finished flag. Update polls that flag,
 * then goes to the state queued under GET_SCOUT, or to SCREEN_SCOUT if none is queued.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class GetScoutState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;
	
	public GetScoutState() {}
	
	public override void enter( GameController p_gameController )
	{
		base.enter(p_gameController);
		
		m_game = p_gameController.game;
		
		m_callFinished = false;
		
		Hashtable _post = new Hashtable();
		_post[ "userId" ] = m_game.user.userId;
		
		ServiceLayer.getService().getScout( _post, new StringCallback(onCallFinish) );
	}
	
	public override void update( GameController p_gameController, int p_time ) 
	{
		base.update(p_gameController, p_time);
		
		if( m_callFinished )
		{
			string _state = p_gameController.takeState( GameState.GET_SCOUT );
			if( _state != null ) p_gameController.changeState( _state );
			else p_gameController.changeState( GameState.SCREEN_SCOUT );
		}
	}
	
	public override void exit( GameController p_gameController ) 
	{ 
		base.exit( p_gameController );
	}
	
	private void onCallFinish( string p_string )
	{
		Hashtable _data = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;	
		Hashtable _jsonResponse = _data[ "jsonResponse" ] as Hashtable;
		Hashtable _response = _jsonResponse[ "response" ] as Hashtable;
		int _statusCode = UnityBuiltins.parseInt(_jsonResponse[ "statusCode" ].ToString());
		
		if(_statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			Hashtable _scoutData = new Hashtable();
			// The response is wrapped under "scoutsSearchVo" before being handed to assignVo.
			_scoutData["scoutsSearchVo"] = _response;
			
			m_game.user.assistant.assignVo(_scoutData);
		}
		// Set after error statuses too, so update still leaves this state.
		m_callFinished = true;
	}	
}
