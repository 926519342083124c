/*
 * Requests PvP opponent information, applies it to the user and the match, deducts the search
 * cost, and reports two specific failure codes through an error popup. m_status is UNKNOWN after
 * construction and after each entry. onCallFinish sets it to PROCEED on success, or to ERROR for
 * the handled failures, and any other code leaves it UNKNOWN. update polls m_status: on PROCEED it
 * changes to a queued state, and on PROCEED or ERROR it disposes the loading screen. exit clears
 * m_game, which makes any later callback do nothing.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class GetPVPInfoState : GameAPIState
{
	[NonSerialized]
	private static int PROCEED		= 1;
	[NonSerialized]
	private static int UNKNOWN		= -1;
	[NonSerialized]
	private static int ERROR	= 2;

	private Game m_game;
	private int m_status;

	public GetPVPInfoState() 
	{
		m_status = UNKNOWN;
	}

	public override void enter( GameController p_gameController ) 
	{
		base.enter( p_gameController );

		m_status = UNKNOWN;
		m_game = p_gameController.game;
		
		Hashtable _post = new Hashtable();
		_post["userId"] = m_game.user.userId;
		
		// The revenge match id is sent only when one is set, and it is sent as an integer parsed
		// from its string form.
		if(m_game.user.revengeMatchId != null)
			_post["revengeMatchId"] = UnityBuiltins.parseInt(m_game.user.revengeMatchId.ToString());
		
		ServiceLayer.getService().getPvpInfo(_post, new StringCallback(onCallFinish));
	}

	public override void update( GameController p_gameController, int p_time ) 
	{
		base.update( p_gameController, p_time );

		if( m_status == PROCEED )
		{
			string _state = p_gameController.takeState( GameState.GET_PVPINFO );
			if( _state != null ) p_gameController.changeState( _state );
			
			if(null != m_loadScreen)
				m_loadScreen.dispose();
		}
		else if( m_status == ERROR)
		{
			if(null != m_loadScreen)
				m_loadScreen.dispose();
		}
	}

	public override void exit( GameController p_gameController ) 
	{ 
		base.exit( p_gameController );
		
		m_game = null;
	}
	
	private void onCallFinish( string p_string )
	{
		// This check skips the reply once exit has cleared m_game.
		if(m_game)
		{
			Hashtable _data = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;	
			Hashtable _jsonResponse = _data[ "jsonResponse" ] as Hashtable;
			Hashtable _response = _jsonResponse[ "response" ] as Hashtable;
			int _statusCode =  UnityBuiltins.parseInt(_jsonResponse["statusCode"].ToString());
			
			if(_statusCode == ServiceLayer.SERVER_SUCCESS)
			{
				// With a null response the status still becomes PROCEED, but the user, the match
				// and the wallet are left unchanged.
				if(null != _response)
				{			
					(m_game.user as User).parsePvp(_response);
					(m_game.user as User).usePvpOpponent(true);
					m_game.getMatch().awayTeam.initOpponent();
					m_game.getMatch().leagueInfoVo = _response;
					
					// pvpGroup is 1-based, so group 1 reads SEARCH_EXPENSE[0]. That cost is then
					// added as a negative IGC amount, and the wallet totals are recomputed.
					int _cost = Convert.ToInt32(PVPScreen.SEARCH_EXPENSE[ m_game.user.pvpGroup - 1 ]);
					(m_game.user as User).wallet.addIGC(- _cost);
					(m_game.user as User).wallet.sumIGC();
				}
				
				m_status = PROCEED;
			}
			else if( _statusCode == 11011 )
			{
				ErrorPopup2 _popup = m_game.getUI().showScreenOver( (int)UIScreen.ErrorPopup2 ) as ErrorPopup2;
	             _popup.setContent( Localization.getString("TXT_LABEL_NO_OPONENT") );
	             _popup.addCallback(new ActionCallback(quit)); 
	             m_status = ERROR;
			}
			else if( _statusCode  == 11012)
			{
				ErrorPopup2 _popup2 = m_game.getUI().showScreenOver( (int)UIScreen.ErrorPopup2 ) as ErrorPopup2;
	             _popup2.setContent( Localization.getString("TXT_LABEL_PVP_SHUTDOWN") );
	             _popup2.addCallback(new ActionCallback(quit)); 
	             m_status = ERROR;
			}
		}
		
	}
	
	private void quit()
	{
		m_game.handleMessage( TransitionRequest.GOTONEXT, GameState.GOTO_PVP_SEARCH );
	}
	
}
