/*
 * Starts a PvP match: a revenge match when the user has a revengeMatchId, otherwise a match
 * against the opponentId held in BaseService.apiData. enter marks the match as PvP, saves the
 * current boosts through EndPVPState.setOldBoost and sends the request. On SERVER_SUCCESS the
 * callback sets up the match, syncs diamonds to the server's balance and sets m_callFinished,
 * which update turns into IN_MATCH_STATE. On failure a popup offers toPrev, which goes back to PvP
 * search. The load screen is hidden and disposed after every reply.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StartPVPState : GameAPIState
{
	private Game m_game;
	private bool m_callFinished;

	public StartPVPState()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		m_game.getMatch().isPvp = true;

		// This flag is optional and is forwarded as a string only when present.
		object kfbFlag = BaseService.apiData["strongAbouseFlag"];
		Hashtable hash = new Hashtable();
		string u_id = m_game.user.userId + "";

		// An empty or blank user id is sent as "0".
		if (u_id.Trim() == string.Empty)
			u_id = "0";
		hash["userId"] = u_id;


		if (null != kfbFlag)
			hash["strongAbouseFlag"] = kfbFlag + "";


		if (m_game.user.revengeMatchId != null)
		{
			// A revenge match sends only revengeMatchId; opponentId is neither read nor stored.
			hash["revengeMatchId"] = UnityBuiltins.parseInt(m_game.user.revengeMatchId.ToString());

		}
		else
		{
			int oppid_ = UnityBuiltins.parseInt(BaseService.apiData["opponentId"].ToString());
			hash["opponentId"] = oppid_;
			// The opponent id is also stored in MatchRewardScreen.s_opponentId.
			MatchRewardScreen.s_opponentId = oppid_;
		}

		EndPVPState.setOldBoost((m_game.user as User).boosts);
		ServiceLayer.getService().startPvp(hash, new StringCallback(onCallFinish));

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
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);


	}
	private void onCallFinish(string p_string)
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
			m_callFinished = true;
			// The local diamond count is read before the reply's value is applied, and the wallet
			// moves by the difference: a server value of 120 with a local 150 gives
			// addDiamond(-30).
			int diamond_ = (m_game.user as User).wallet.diamond;


			if (null != response["diamond"])
			{
				int dia_ = UnityBuiltins.parseInt(response["diamond"].ToString());
				(m_game.user as User).wallet.addDiamond(dia_ - diamond_);
			}

		}
		else
		{
			ErrorPopup2 errorPopup = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;

			errorPopup.setContent(Localization.getString("TXT_LABEL_STARTMATCHERROR"));
			errorPopup.addCallback(new ButtonCallable(toPrev));
		}

		// This runs on both branches, so the load screen goes away even when the popup is shown.
		if (null != m_loadScreen)
		{
			m_loadScreen.visible = false;
			m_loadScreen.dispose();
		}
	}
	private void toPrev(UIButton p_button)
	{
		m_game.startMatchIdle();
		m_game.handleMessage(0, GameState.GOTO_PVP_SEARCH);
	}
}
