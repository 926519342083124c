/*
 * Sends the user's answer to a club join message, using apiData messageId and agreement, and
 * reports the outcome. On success with a response, the boolean result goes to the club screen's
 * responseApplayFinish. Known club error codes open an ErrorPopup2 with a localized text and the
 * icon hidden; any other code opens it with a fixed message ending in the status code. update
 * moves on once the reply is handled, whatever its code.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class JoinClubResponseState : GameState
{
	private CGameBehavior m_game;
	
	
	private Array m_cards;
	
	
	private bool m_callFinished = false;
	
	public JoinClubResponseState()
	{

	}
	
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		
		m_game = p_gameController.game;
		
		var para = new Hashtable();
		para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
		
		// Both values are sent as text; a missing value becomes an empty string.
		para[ "messageId" ] = "" + BaseService.apiData[ "messageId" ];
		
		para[ "agreement" ] = "" + BaseService.apiData[ "agreement" ];


		
		
		ServiceLayer.getService().joinResponse(para, new StringCallback(delegate(string p_string)
			{
				onCallFinish(p_string);
			}));
	}
	
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		
		if (m_callFinished)
		{
			string nextState = (string)p_gameController.takeState(GameState.CLUB_JOINRESPONSE);
			if (null != nextState)
				p_gameController.changeState(nextState);
		}
	}
	
	private void onCallFinish(string p_string)
	{
		// Set first, so every status code ends the state on the next update.
		m_callFinished = true;
		Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
		object temp = data["response"];
		int statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());

		ErrorPopup2 errorpopup = null;

		ClubScreen screen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;


		if (statusCode == ServiceLayer.SERVER_SUCCESS) {
			if (null != temp) {
				// Parsed from its text form, so the value must read as true or false, or
				// bool.Parse throws.
				var response = bool.Parse (temp + "");

				if (screen != null)
					screen.responseApplayFinish (response);


			}
		}
		else if(statusCode == ServiceLayer.CLUB_MESSAGE_NOT_FOUND)
		{
			// Each club error code maps to one localization key, and the popup icon is hidden.
			errorpopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorpopup.showIcon(false);
			errorpopup.setContent(Localization.getString("TXT_CLUB_POPUP_NOEXSIT"));	
		}
		else if(statusCode == ServiceLayer.CLUB_LOW_PERMISSION)
		{
			errorpopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorpopup.showIcon(false);
			errorpopup.setContent(Localization.getString("TXT_CLUB_JOINFAILD1"));	
		}
		else if(statusCode == ServiceLayer.CLUB_BAD_CLUBID)
		{
			errorpopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorpopup.showIcon(false);
			errorpopup.setContent(Localization.getString("TXT_CLUB_JOINFAILD"));	
		}
		else if(statusCode == ServiceLayer.CLUB_AREADYIN)
		{
			errorpopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorpopup.showIcon(false);
			errorpopup.setContent(Localization.getString("TXT_CLUB_JOINFAILD2"));	
		}
		else if(statusCode == ServiceLayer.CLUB_FULLMEMBER)
		{
			errorpopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorpopup.showIcon(false);
			errorpopup.setContent(Localization.getString("TXT_CLUB_FULLMENBER"));	
		}
		else
		{

			// Fallback for unlisted codes: the icon is left as it is and the text is not
			// localized, with statusCode appended.
			errorpopup = m_game.getUI().showScreenOver((int)UIScreen.ErrorPopup2) as ErrorPopup2;
			errorpopup.setContent("失败！ Error Code" + statusCode);
		}
	}


	public override void exit(GameController p_gameController)
	{
		
		base.exit(p_gameController);
		
		// m_game is cleared only after a reply, because onCallFinish uses it without a null check
		// and no request handle is kept.
		if (m_callFinished)
			m_game = null;
		if (null != m_cards)
			m_cards.Clear();
		m_cards = null;
	}
}
