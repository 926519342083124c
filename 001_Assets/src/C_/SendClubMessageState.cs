/*
 * Posts a message to the user's club using messageContent from BaseService.apiData and waits for
 * the callback. onCallFinish sets m_callFinished and then reads the status. A SERVER_SUCCESS reply
 * whose body is false opens a popup from showScreenOver(42), and so does the cannot-speak code,
 * the illegal-character code or any other status. update moves to the state
 * GameController.takeState returns for SEND_CLUB_MESSAGE once the flag is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SendClubMessageState : GameState
{
	private Game m_game;
	private Array m_cards;
	private bool m_callFinished;

	public SendClubMessageState()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable hash = new Hashtable();
		hash["userId"] = m_game.user.userId;
		hash["content"] = BaseService.apiData["messageContent"];

		ServiceLayer.getService().sendClubMessage(hash, new StringCallback(onCallFinish));

	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string state = p_gameController.takeState(GameState.SEND_CLUB_MESSAGE);
			if (null != state)
				p_gameController.changeState(state);
		}

	}

	private void onCallFinish(string p_string)
	{

		// The flag is set first so update can leave the state whatever the reply contains.
		m_callFinished = true;
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;

		object responseData = jsonResponse["response"];
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		ErrorPopup2 errorPopup = null;

		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != responseData)
			{
				// A success status with a true body shows nothing; only a false body shows the
				// failure text.
				bool success = bool.Parse(responseData.ToString());
				if (!success)
				{
					errorPopup = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
					errorPopup.setContent("发送失败！");
				}
			}
		}

		else if (ServiceLayer.CHAT_CANNOTSPEAK == statusCode)
		{

			// For this code and the next, the popup icon is hidden and the text comes from
			// Localization.
			ErrorPopup2 ep = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
			ep.showIcon(false);
			ep.setContent(Localization.getString("TXT_CHATROOM_CANNOTSPEAK"));
		}

		else if (ServiceLayer.ILLEAGAL_CHARACTER == statusCode)
		{

			ErrorPopup2 ep2 = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
			ep2.showIcon(false);
			ep2.setContent(Localization.getString("TXT_CHAT_ILLEAGALCHARACTER"));
		}

		else
		{
			// Unlisted codes append the numeric status to the failure text.
			ErrorPopup2 ep3 = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
			ep3.setContent("发送失败！ Error Code" + statusCode);
		}

	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		// m_game is dropped on exit only after the callback has run, because onCallFinish still
		// reads it.
		if (m_callFinished)
			m_game = null;
		if (null != m_cards)
			m_cards.Clear();
		m_cards = null;
	}
}
