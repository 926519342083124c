/*
 * A game state that requests the user's mysterious card when entered and, on a successful reply,
 * stores the raw response string in the static CardAppraiseScreen.s_mysteriousCardInfo. enter
 * resets the finished flag and starts the call, and onCallFinish sets the flag only for
 * SERVER_SUCCESS. update polls the flag on each tick, then changes to the state returned by
 * takeState for GET_MYSTERIOUSCARD, or to the appraise screen when that is null.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Assets.Scripts.Com.Talverel.Fanta.Card.UI;

[Serializable]
public class GetMysteriousCardState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;
	
	public GetMysteriousCardState() {}
	
	public override void enter( GameController p_gameController )
	{
		base.enter(p_gameController);
		
		m_game = p_gameController.game;
		
		// The flag is reset on every entry, so a true value left from an earlier visit cannot
		// trigger a transition at once.
		m_callFinished = false;
		
		Hashtable _post = new Hashtable();
		_post[ "userId" ] = m_game.user.userId;
		
		ServiceLayer.getService().getMysteriousCard( _post, new StringCallback(onCallFinish) );
	}
	
	public override void update( GameController p_gameController, int p_time ) 
	{
		base.update(p_gameController, p_time);
		
		if( m_callFinished )
		{
			string _state = p_gameController.takeState( GameState.GET_MYSTERIOUSCARD );
			if( _state != null ) p_gameController.changeState( _state );
			else p_gameController.changeState( GameState.SCREEN_CARDAPPRAISE );
			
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
		string _str = _jsonResponse[ "response" ].ToString();
		int _statusCode = UnityBuiltins.parseInt(_jsonResponse[ "statusCode" ].ToString());
		
		// Any other status leaves the flag false, and update keeps polling without changing state.
		if(_statusCode == ServiceLayer.SERVER_SUCCESS)
		{			
			CardAppraiseScreen.s_mysteriousCardInfo = _str;
			m_callFinished = true;
		}
	}
}
