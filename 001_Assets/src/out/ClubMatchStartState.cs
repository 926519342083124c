/*
 * Starts a club match without a server call. enter runs onCallFinish directly, which copies the
 * matchTime from the match's leagueInfoVo onto the match and shows the match UI. The next update
 * then switches to IN_MATCH_STATE.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ClubMatchStartState : GameAPIState
{
	private GameMain m_game;
	
	private bool m_callFinished;
	
	public ClubMatchStartState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		onCallFinish();
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			m_game.getMatch().matchScreenExited();
			p_gameController.changeState(GameState.IN_MATCH_STATE);
		}
	}

	private void onCallFinish()
	{
		m_callFinished = true;
		Hashtable hashtable = m_game.getMatch().leagueInfoVo;
		Match match = m_game.getMatch();
		match.matchScreenExited();
		// A missing or non-string matchTime is stored as null because of the as cast.
		match.matchTime = (hashtable["matchTime"] as string);
		m_game.showMatchUI();
	}
	
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
	}
}
