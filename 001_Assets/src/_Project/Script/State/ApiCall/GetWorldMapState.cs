/*
 * Requests the league map for the user and stores the player's pvpGroup on the user. It then
 * replaces BaseService.apiData with a single "leagueList" entry holding one BaseLeagueInfoVo per
 * league in the reply. update moves on once any reply arrives while the state is active.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class GetWorldMapState : GameAPIState
{
	private CGameBehavior m_game;
	
	private bool m_callFinished = false;
	
	public GetWorldMapState()
	{

	}
	
	
	public override void enter(GameController p_gameController)
	{
		
		base.enter(p_gameController);
		
		m_callFinished = false;
		
		m_game = p_gameController.game;
		
		Hashtable para = new Hashtable();
		para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
		
		
		ServiceLayer.getService().leagueMap(para, new StringCallback(delegate(string p_string)
			{
				onCallFinish(p_string);
			}));
	}
	
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		if (m_callFinished)
		{
			string nextState = (string)p_gameController.takeState(GameState.GET_WORLDMAP);
			if (null != nextState)
				p_gameController.changeState(nextState);
			if ((null != m_loadScreen))
				m_loadScreen.dispose();
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		
		base.exit(p_gameController);
		
		m_game = null;
	}

	private void onCallFinish(string p_string)
	{
		
		// m_game is null after exit, so late replies are dropped. m_callFinished is set before the
		// status check, so failures still move on.
		if (m_game)
		{
			m_callFinished = true;
			Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
			Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
			Hashtable response = ( data[ "response" ] ) as Hashtable;
			int statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
			
			
			ArrayList leagueInfoVos = new ArrayList();
			
			if ((statusCode == ServiceLayer.SERVER_SUCCESS) && (null != response))
			{
				ArrayList leagueArray = response["leagueInfoVo" ] as ArrayList;
				
				int pvpGroup = UnityBuiltins.parseInt(response["pvpGroup"].ToString()); 
				m_game.user.pvpGroup = pvpGroup;

				// On success leagueInfoVo must be present; each Hashtable becomes a
				// BaseLeagueInfoVo through assignVo, in server order.
				foreach (Hashtable hash in leagueArray)
				{
				
					BaseLeagueInfoVo temp = new BaseLeagueInfoVo();
					
					
					temp.assignVo(hash);
					
					leagueInfoVos.Add(temp);
				}

				
				// Clear removes every key from the shared apiData, including values other states
				// read, such as storeCategory, before leagueList is written.
				BaseService.apiData.Clear();
				
				BaseService.apiData[ "leagueList" ] = leagueInfoVos;
			}
		}
	}
}
