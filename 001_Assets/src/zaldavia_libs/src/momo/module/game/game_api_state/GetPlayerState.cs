/*
 * Requests the user's encyclopedia cards, turns each returned card record into a card object
 * through the user's deck, and publishes the list in BaseService.apiData under "cards". update
 * moves to a state queued for GET_PLAYER, or calls exit when none is queued.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class GetPlayerState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;
	
	public GetPlayerState() {}
	
	public override void enter( GameController p_gameController )
	{
		base.enter(p_gameController);
		
		m_callFinished = true;
		m_game = p_gameController.game;
		
		Hashtable _post = new Hashtable();
		_post[ "userId" ] = m_game.user.userId;
		_post[ "cardState" ] = (int)CardState.ENCYCLOPEDIA;
		
		ServiceLayer.getService().getCards( _post, new StringCallback(onCallFinish) );
	}
	
	public override void update( GameController p_gameController, int p_time ) 
	{
		base.update(p_gameController, p_time);
		
		if( m_callFinished )
		{
			string _state = p_gameController.takeState( GameState.GET_PLAYER );
			if( _state != null ) p_gameController.changeState( _state );
			else exit( p_gameController );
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
			m_callFinished = true;
			
			Deck _deck = (m_game.user as User).deck;
			// playerCardVos is converted to an array and each entry is passed to deck.createCard
			// in turn, so the result keeps the server's order.
			UnityScript.Lang.Array _cards = (UnityScript.Lang.Array)(_response[ "playerCardVos" ] as ArrayList).ToArray();
			UnityScript.Lang.Array _playerCards = new UnityScript.Lang.Array();
			
			for(int _i = 0; _i < _cards.length; ++_i) 
			{
				_playerCards.Add(_deck.createCard(_cards[_i] as Hashtable));
			}
			
			BaseService.apiData.Clear();	//計算前清除舊資料
			// Because the store comes straight after the clear, "cards" is the only key apiData
			// holds afterwards.
			BaseService.apiData[ "cards"] = _playerCards;			
		}
	}
}
