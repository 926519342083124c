/*
 * Sends a close-league request for the current user and the leagueId held in BaseService.apiData,
 * then leaves the state once the server answers. onCallFinish sets m_callFinished for any status
 * code, and on success it also sends GOTO_WORLDMAP to the game. update polls that flag on each
 * tick, switches to the state queued under CLOSE_LEAGUE if there is one, and disposes the loading
 * screen.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class CloseLeagueState : GameAPIState
{
	private GameMain m_game;
	
	private bool m_callFinished;
	
	private HttpRequest m_call;
	
	public CloseLeagueState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		m_callFinished = false;
		// The userId is concatenated with an empty string, so it is sent as a string rather than a
		// number.
		ServiceLayer.getService().closeLeague(new Hashtable 
		{
			{
				"userId",
				RuntimeServices.op_Addition(((BaseUser)m_game.user).userId, string.Empty)
			},
			{
				"leagueId",
				BaseService.apiData["leagueId"]
			}
		}, new StringCallback(onCallFinish));
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string text = p_gameController.takeState(GameState.CLOSE_LEAGUE);
			if (null != text)
			{
				p_gameController.changeState(text);
			}
			if (null != m_loadScreen)
			{
				m_loadScreen.dispose();
			}
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		if (null != m_call)
		{
			m_call.dispose();
		}
		base.exit(p_gameController);
		m_game = null;
	}

	private void onCallFinish(string p_string)
	{
		Hashtable hashtable = (Hashtable)MiniJSON.MiniJSON.jsonDecode(p_string);
		Hashtable hashtable2 = (Hashtable)hashtable["jsonResponse"];
		bool flag = bool.Parse(hashtable2["response"].ToString());
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			m_callFinished = true;
			m_game.handleMessage(0, GameState.GOTO_WORLDMAP);
		}
		else
		{
			// On failure only the code is logged. The flag is still set, so update leaves the
			// state instead of waiting.
			UnityEngine.Debug.Log("close league error :" + RuntimeServices.op_Addition(string.Empty, num));
			m_callFinished = true;
		}
	}
}
