/*
 * Downloads the static game tables, hands them to CardConstants and the user, and moves to
 * GET_PROMOTION once the request reports status 1, setting loading to 1 + 4 = 5.
 */
using System;
using System.Collections;
using Boo.Lang;
using MiniJSON;
using UnityScript.Lang;

[System.Serializable]
public class GetStaticDataState : GameState
{
	private Game m_game;
	private HttpRequest m_call;
	
	[System.NonSerialized]
	static private int LOADING_WEIGHT = 1;
	[System.NonSerialized]
	static private int LOADING_START = 4;

	public GetStaticDataState()
	{
	}
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		// No post data is sent; onCallFinish handles the reply.
		m_call = ServiceLayer.getService().getStaticData(null, new DelegateCallable(new Action<string>(onCallFinish)));		
	}
	
	public override void update(GameController p_gameController, int p_time)
	{
		// Advances on request status 1 even when the response status was not success, in which
		// case no tables were stored.
		if(m_call != null && m_call.status == 1)
		{
			p_gameController.game.loading = LOADING_WEIGHT + LOADING_START;
			p_gameController.changeState(GET_PROMOTION);
		}
	}
	
	private void onCallFinish(string p_string) {		
		Hashtable decodedResult =  MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable responseDic = decodedResult["jsonResponse"] as Hashtable;
		Hashtable response = responseDic["response"] as Hashtable;
			
		int statusCode = UnityBuiltins.parseInt(responseDic["statusCode"].ToString());	
		if (statusCode == ServiceLayer.SERVER_SUCCESS) {
			CardConstants.instance().setTables(response);
			m_game.user.parseStatic(response);
			
			// energyRecover is optional; when it is absent GameSettings.RECOVER_ENERGY keeps its
			// previous value.
			if(response["energyRecover"] != null)
			{
				int recover_energy = UnityBuiltins.parseInt(response["energyRecover"].ToString());
				GameSettings.RECOVER_ENERGY = recover_energy;
			}
		}
	}
	
}
