/*
 * Starts a non-PvP league match: enter clears isPvp and requests startLeagueMatch for the user. On
 * SERVER_SUCCESS the callback updates energy from the response, resets the match screen, stores
 * matchTime, shows the match UI and sets m_status to PROCEED, which update turns into
 * IN_MATCH_STATE. On any other status a popup appears whose button calls toPrev to idle the match
 * and send GOTO_PREV_FROM_MATCH. m_status ERROR leads to MATCH_TO_LANDING and is set here only by
 * invalidMatch.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StartMatchState : GameState
{
	private static int PROCEED = 1;
	private static int UNKNOWN = -1;
	private static int ERROR = 2;

	private Game m_game;
	/// <summary>
	/// UNKNOWN means waiting; update acts only on PROCEED or ERROR.
	/// </summary>
	private int m_status = UNKNOWN;


	public StartMatchState()
	{
		m_status = UNKNOWN;
	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		m_status = UNKNOWN;
		m_game.getMatch().isPvp = false;
		Hashtable hash = new Hashtable();
		hash["userId"] = m_game.user.userId;

		ServiceLayer.getService().startLeagueMatch(hash, new StringCallback(startMatch));

	}


	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_status == PROCEED)
		{
			// matchScreenExited is called again just before the switch to the in-match state.
			m_game.getMatch().matchScreenExited();
			p_gameController.changeState(GameState.IN_MATCH_STATE);
		}
		else if (m_status == ERROR)
		{
			p_gameController.changeState(GameState.MATCH_TO_LANDING);
		}

	}

	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		m_game = null;

	}
	private void startMatch(string p_string)
	{
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;
		Hashtable response = jsonResponse["response"] as Hashtable;
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());

		Match match = null;

		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			m_game.user.parseEnergy(response);
			match = m_game.getMatch();

			match.matchScreenExited();


			match.matchTime = response["matchTime"] as string;
			m_game.showMatchUI();
			m_status = PROCEED;

		}
		else
		{
			ErrorPopup2 errorPopup = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;

			errorPopup.setContent(Localization.getString("TXT_LABEL_STARTMATCHERROR"));
			// The popup button routes back through toPrev rather than m_status, so update keeps
			// waiting while the popup is shown.
			errorPopup.addCallback(new ButtonCallable(toPrev));
		}


	}
	private void toPrev(UIButton p_button)
	{
		m_game.startMatchIdle();
		m_game.handleMessage(0, GameState.GOTO_PREV_FROM_MATCH);
	}
	private void invalidMatch()
	{
		m_status = ERROR;
	}
}
