/*
 * Shows the top-team ranking on the ranking screen, caching the last successful list in
 * s_rankingData for the current server hour. enter reuses the cache when the hour taken from
 * TimeUtil.SERVERTIME is unchanged; otherwise it calls getTopTeamList, and onCallFinish renders
 * and caches the reply. update moves to the next state once m_callFinished is set.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;
using UnityScript.Lang;



[System.Serializable]
public class GetTopTeamState : GameAPIState
{
	private CGameBehavior m_game;
	
	private HttpRequest m_call;
	private bool m_callFinished;
	
	/// <summary>
	/// Whole hours since DateTime.MinValue of the server time at the last check; a different value
	/// drops the cache.
	/// </summary>
	[System.NonSerialized]
	private static int s_lastCheckHour=0;
	static GetTopTeamState(){
	}
	
	[System.NonSerialized]
	private static Array s_rankingData;
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		
		m_callFinished  = false;
		
		m_game = p_gameController.game;
		
		
		// check if a later hour has begun.
		var date = TimeUtil.convertLong2DateTime(TimeUtil.SERVERTIME);

		// Example: 10:59 and 11:00 on the same day give consecutive values, so the cache ends at
		// the hour boundary, not an hour after the fetch.
		int checkHour = (int)(date.Ticks / System.TimeSpan.TicksPerHour);
		if (checkHour != s_lastCheckHour) {
			s_rankingData = null;
			s_lastCheckHour = checkHour;
		}
		
		if(null != s_rankingData)
		{
			// On this path rankingScreen must be a child of the current layer, since screen is
			// used without a null check.
			RankingScreen screen = m_game.getUI().currentLayer.getChildBy("rankingScreen") as RankingScreen;

			screen.renderTopTeam(s_rankingData);

			m_callFinished = true;
		}
		else
		{
			var para = new Hashtable();
			para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
			
			
			ServiceLayer.getService().getTopTeamList(para, new StringCallback(delegate(string p_data)
			{
				onCallFinish(p_data);
			}));
		}
	}
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		if (m_callFinished)
		{
			var nextState = p_gameController.takeState(GameState.GET_TOP_TEAM);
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
		
	}
	
	private void onCallFinish(string p_data)
	{
		if(m_game != null)
		{
			// Set before the status check, so update leaves even on failure.
			m_callFinished = true;
			Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_data) as Hashtable;
			
			Array ret = null;
			
			Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
			int statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
			
			if (null != data && statusCode == ServiceLayer.SERVER_SUCCESS)
			{
				UIContainer layer = m_game.getUI().currentLayer;
				RankingScreen screen = layer.getChildBy("rankingScreen") as RankingScreen;

				// The cache is written only when the screen is present, so a reply that arrives
				// with the screen closed is fetched again next time.
				if(screen != null)
				{
					// The response ArrayList is turned into the Array type renderTopTeam takes.
					ret = new Array((data[ "response" ] as ArrayList).ToArray());
					s_rankingData = ret;
					
					screen.renderTopTeam(ret);
				}
			}
		}
	}
}
