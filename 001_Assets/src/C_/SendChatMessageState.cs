/*
 * Posts a chat message, optionally with a speaker, using the content and withSpeaker values left
 * in BaseService.apiData. enter copies both into fields so the callback can act on them after the
 * request returns. onCallFinish marks the call finished first. On a successful reply it spends a
 * speaker item or diamonds and shows the message in the speak bar; failure codes each open a
 * popup. update moves to the state taken for SEND_CHATROOMMESSAGE once the callback has run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SendChatMessageState : GameState
{
	private Game m_game;
	private Array m_cards;
	private bool m_callFinished;
	private bool m_withSpeaker;
	private string m_content;
	public SendChatMessageState()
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
		hash["withSpeaker"] = BaseService.apiData["withSpeaker"] + "";
		// withSpeaker must be present and hold text that bool.Parse accepts, such as True or
		// false; the request gets the same value as a string.
		m_withSpeaker = bool.Parse(BaseService.apiData["withSpeaker"].ToString());
		m_content = BaseService.apiData["messageContent"] + "";

		ServiceLayer.getService().sendChatMessage(hash, new StringCallback(onCallFinish));

	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{

			string state = p_gameController.takeState(GameState.SEND_CHATROOMMESSAGE);
			if (null != state)
				p_gameController.changeState(state);

		}

	}

	private void onCallFinish(string p_string)
	{

		// This is set before any parsing, so update leaves the state even when the reply cannot be
		// decoded.
		m_callFinished = true;
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		if (null == decoded)
			return;

		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;

		if (null == jsonResponse)
			return;

		object responseData = jsonResponse["response"];
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		ErrorPopup2 errorPopup = null;

		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != responseData)
			{
				// The response body is a boolean, and its text must parse as one.
				bool success = bool.Parse(responseData.ToString());
				if (success)
				{
					if (m_withSpeaker)
					{
						// Speaker items are used first; with none left, speakCostDiamond is
						// deducted as a negative diamond add, so a cost of 5 gives addDiamond(-5).
						if (m_game.user.speaker > 0)
							m_game.user.speaker -= 1;
						else
							(m_game.user as User).wallet.addDiamond(-m_game.user.speakCostDiamond);
						m_game.getUI().getSpeakBar().insertMessage(m_content);
					}
				}
				else
				{
					errorPopup = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
					errorPopup.setContent("发送失败！");
				}
				// If the chat room screen is open, it is told the outcome whether or not the send
				// succeeded.
				ChatRoomScreen screen = (object)m_game.getUI().findOverScreenByName("chatRoomScreen") as ChatRoomScreen;
				if (screen != null)
					screen.sendFinish(success);
			}
		}

		else if (ServiceLayer.CHAT_CANNOTSPEAK == statusCode)
		{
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
			// Other status codes show the numeric code appended to the failure text.
			ErrorPopup2 ep3 = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
			ep3.setContent("发送失败！ Error Code" + statusCode);
		}

	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
		if (m_callFinished)
			m_game = null;
		if (null != m_cards)
			m_cards.Clear();
		m_cards = null;
	}

}
