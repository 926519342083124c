/*
 * Reports the end of a club match to the server and moves on to the match reward screen. enter
 * clears the deck's new-card marks, adds the chat message id and a signed match time to the shared
 * BaseService.apiData table, and sends it. If building the request throws, enter goes straight to
 * GOTO_MATCHREWARD. confirmEnd stores the response as the match's endMatchVo for any status except
 * -1, and shows a connection error popup for -1.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ClubMatchEndState : GameAPIState
{
	private Array m_cards;
	
	private GameMain m_game;
	
	private int m_status;
	
	private bool m_isForfeit;
	
	public ClubMatchEndState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		try
		{
			base.enter(p_gameController);
			m_game = p_gameController.game;
			((User)m_game.user).deck.newCards.Clear();
			m_status = 999999;
			// This is the shared apiData table itself, not a copy, so the messageId and matchTime
			// written below remain in it after this state.
			Hashtable hashtable = BaseService.apiData;
			hashtable["messageId"] = RuntimeServices.op_Addition(ClubChatPanel.s_matchMessageId, string.Empty);
			Hashtable hashtable2 = hashtable["matchState"] as Hashtable;
			Match match = m_game.getMatch();
			// The matchTime entry is overwritten with the result of MD5Util.GetSign on the match's
			// own time before sending.
			hashtable2["matchTime"] = MD5Util.GetSign(match.matchTime);
			ServiceLayer.getService().clubMatchEnd(hashtable, new StringCallback(confirmEnd));
			AeAgent._onEvent("match", "ClubPVP", string.Empty, string.Empty);
		}
		catch (System.Exception)
		{
			m_game.handleMessage(0, GameState.GOTO_MATCHREWARD);
		}
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_status == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != m_loadScreen)
			{
				m_loadScreen.dispose();
			}
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		if (null != m_cards)
		{
			((System.Collections.CollectionBase)m_cards).Clear();
		}
		m_cards = null;
	}

	private void confirmEnd(string jsonCode)
	{
		Hashtable hashtable = (Hashtable)MiniJSON.MiniJSON.jsonDecode(jsonCode);
		Hashtable hashtable2 = (Hashtable)hashtable["jsonResponse"];
		Hashtable hashtable3 = (Hashtable)hashtable2["response"];
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		m_status = num;
		if (num != -1)
		{
			m_game.getMatch().endMatchVo = hashtable3;
			m_game.handleMessage(0, GameState.GOTO_MATCHREWARD);
		}
		else
		{
			ErrorPopup errorPopup = new ErrorPopup(m_game, Localization.getString("TXT_LABEL_ERROR"), Localization.getString("TXT_LABEL_CONNERROR"), true);
			errorPopup.setButtonText(Localization.getString("TXT_LABEL_CLOSE"));
			m_game.getUI().errorLayer.addElement((UIElement)errorPopup);
			if (null != m_loadScreen)
			{
				m_loadScreen.dispose();
			}
		}
		// Cleared on both outcomes once a reply arrives.
		m_game.user.revengeMatchId = null;
	}
}
