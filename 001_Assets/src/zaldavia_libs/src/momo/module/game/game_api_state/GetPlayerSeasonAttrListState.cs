/*
 * Shows the season ranking for the attribute type in BaseService.apiData["attrType"], and keeps a
 * per-type cache that is reset whenever the server hour changes. enter renders from the cache and
 * finishes at once on a hit, or calls the season list service on a miss. onCallFinish fills the
 * cache and updates the season panel of the ranking screen. update moves to a state queued for
 * GET_PLAYER_SEASON_ATTR_LIST and disposes the loading screen. s_attrData and s_lastCheckHour are
 * static and shared by all instances.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GetPlayerSeasonAttrListState : GameAPIState 
{
	private Game m_game;	
	private HttpRequest m_call;	
	private bool m_callFinished;
	private string m_type;
	[NonSerialized] private static Hashtable s_attrData = new Hashtable();
	[NonSerialized] private static int s_lastCheckHour = 0;	//紀錄最後比序區段
	
	public GetPlayerSeasonAttrListState(){}
	
	public override void enter( GameController p_gameController )
	{
		base.enter( p_gameController );
		
		m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable _post = new Hashtable();
		
		Hashtable _apiData = BaseService.apiData;
		int _type = UnityBuiltins.parseInt(_apiData["attrType"].ToString());
		m_type = _type.ToString();
		DateTime _dateTime = TimeUtil.convertLong2DateTime(TimeUtil.SERVERTIME);
		
		// Ticks divided by TicksPerHour gives a whole-hour index, for example 14:05 and 14:55 on
		// the same day both map to one value, so a change of hour empties the cache.
		int _checkHour = (int)(_dateTime.Ticks / TimeSpan.TicksPerHour);
		if(_checkHour != s_lastCheckHour)
		{
			s_attrData = null;
			s_attrData = new Hashtable();
			s_lastCheckHour = _checkHour;
		}
		
		// A hit uses the season panel of the ranking screen found on the current layer and skips
		// the request.
		if(s_attrData[ m_type ] != null) 
		{
			SeasonRankingListPanel _panel = ((m_game.getUI().currentLayer.getChildBy("rankingScreen") as RankingScreen).seasonRankingListPanel);
			
			_panel.renderListPanel((UnityScript.Lang.Array)s_attrData[ m_type ]);
				
			m_callFinished = true; 
		}
		else
		{
			_post["type"] = _type;		
			_post[ "userId" ] = m_game.user.userId;
			ServiceLayer.getService().getTopPlayerSeasonList(_post, new StringCallback(onCallFinish) );
		}
	}

	public override void update( GameController p_gameController, int p_time )
	{
		base.update( p_gameController, p_time );
		
		if(m_callFinished)
		{
			string _state = p_gameController.takeState( GameState.GET_PLAYER_SEASON_ATTR_LIST );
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
	}

	private void onCallFinish( string p_data )
	{
		if( m_game != null )
		{	
			// Finishing is flagged before decoding, so a failed or malformed reply still lets
			// update move on without caching.
			m_callFinished = true;
			
			Hashtable _p_data = MiniJSON.MiniJSON.jsonDecode( p_data ) as Hashtable;
			Hashtable _jsonResponse = null != _p_data ? _p_data[ "jsonResponse" ] as Hashtable : null;
			int _statusCode = null != _jsonResponse ? UnityBuiltins.parseInt(_jsonResponse[ "statusCode" ].ToString()) : 0;
			
			if(_jsonResponse != null && _statusCode == ServiceLayer.SERVER_SUCCESS)
			{
				Hashtable _response = _jsonResponse[ "response" ] as Hashtable;
				UIContainer _ui = m_game.getUI().currentLayer;
				RankingScreen _rankingScreen =  _ui.getChildBy("rankingScreen") as RankingScreen;
				ArrayList _rankings = _response[ "rankings" ] as ArrayList;
				// A response without rankings stores a null entry, which counts as a miss on the
				// next entry.
				UnityScript.Lang.Array _dataArray = (UnityScript.Lang.Array)(_rankings == null ? null : _rankings.ToArray());
				
				s_attrData[ m_type ] = _dataArray;
				if(_rankingScreen != null)_rankingScreen.seasonRankingListPanel.renderListPanel(_dataArray);
			}
		}
	}
		
}
