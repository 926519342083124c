/*
 * Calls the getClubCard service for the current user and, once the reply arrives, leaves for the
 * state GameController.takeState returns for SIGN_CLUB_CARD. The callback decodes the reply and
 * parses its status code, and its only effect on this state is setting m_callFinished. update
 * polls that flag each tick, then disposes the load screen and changes state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SignClubCardState : GameAPIState
{
	private Game m_game;
	private Array m_cards;
	private bool m_callFinished;

	public SignClubCardState()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable hash = new Hashtable();
		hash["userId"] = m_game.user.userId;


		ServiceLayer.getService().getClubCard(hash, new StringCallback(onCallFinish));

	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			// The load screen is disposed only once the reply has been handled, just before the
			// state change.
			if (null != m_loadScreen)
				m_loadScreen.dispose();
			string state = p_gameController.takeState(GameState.SIGN_CLUB_CARD);
			if (null != state)
				p_gameController.changeState(state);
		}

	}

	private void onCallFinish(string p_string)
	{
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"] as Hashtable;
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

		m_callFinished = true;

	}
	public override void exit(GameController p_gameController)
	{


		base.exit(p_gameController);
		// m_game is released only if the callback has already run.
		if (m_callFinished)
			m_game = null;
		if (null != m_cards)
			m_cards.Clear();

		m_cards = null;
	}
}
