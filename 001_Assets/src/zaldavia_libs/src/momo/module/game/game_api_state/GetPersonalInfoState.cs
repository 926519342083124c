/*
 * Loads the user's personal info when entered, replaces user.personalInfo with the response on
 * success, then changes to a queued state or to the personal info screen. The callback sets
 * m_callFinished only after the new table is assigned, so update never moves on before the data is
 * in place.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class GetPersonalInfoState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;
	
	public GetPersonalInfoState() {}
	
	public override void enter( GameController p_gameController )
	{
		base.enter(p_gameController);
		
		m_game = p_gameController.game;
		
		m_callFinished = false;
		
		Hashtable _post = new Hashtable();
		_post[ "userId" ] = m_game.user.userId;
		
		ServiceLayer.getService().getPersonalInfo( _post, new StringCallback(onCallFinish) );
	}
	
	public override void update( GameController p_gameController, int p_time ) 
	{
		base.update(p_gameController, p_time);
		
		if( m_callFinished )
		{
			string _state = p_gameController.takeState( GameState.GET_PERSONAL_INFO );
			if( _state != null ) p_gameController.changeState( _state );
			else p_gameController.changeState( GameState.SCREEN_PERSONALINFO );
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
			// The old table is cleared before the reference is swapped, so any other holder of
			// that same table sees it empty.
			m_game.user.personalInfo.Clear();
			m_game.user.personalInfo = _response;
			m_callFinished = true;
		}
	}	
}
