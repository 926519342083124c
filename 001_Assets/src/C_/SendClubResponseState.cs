/*
 * Sends the user's response to one club message, identified by messageId in BaseService.apiData,
 * and reports the outcome to the club screen. onCallFinish sets m_callFinished and looks up the
 * clubScreen. It calls that screen's responseFinish with the parsed boolean on success, or with
 * false for any other status, and shows the already-done popup text whenever the result is not
 * true. update then moves to the state taken for SEND_CLUB_RESPONSE.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class SendClubResponseState : GameState
{
	private Game m_game;
	private Array m_cards;
	private bool m_callFinished;

	public SendClubResponseState()
	{

	}
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		Hashtable hash = new Hashtable();
		hash["userId"] = m_game.user.userId;
		// The id is sent as a string; a missing key becomes an empty string rather than throwing.
		hash["messageId"] = BaseService.apiData["messageId"] + "";

		ServiceLayer.getService().clubResponse(hash, new StringCallback(onCallFinish));

	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string state = p_gameController.takeState(GameState.SEND_CLUB_RESPONSE);
			if (null != state)
				p_gameController.changeState(state);
		}

	}

	private void onCallFinish(string p_string)
	{

		m_callFinished = true;
		Hashtable decoded = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable jsonResponse = decoded["jsonResponse"] as Hashtable;

		object responseData = jsonResponse["response"];
		int statusCode = UnityBuiltins.parseInt(jsonResponse["statusCode"].ToString());
		ErrorPopup2 errorPopup = null;

		// The screen is looked up once so both branches can report to it; when it is not open, no
		// report is made.
		ClubScreen screen = (object)m_game.getUI().findScreenByName("clubScreen") as ClubScreen;


		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != responseData)
			{
				// The response body must be text that bool.Parse accepts.
				bool success = bool.Parse(responseData.ToString());
				if (!success)
				{
					errorPopup = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
					errorPopup.setContent(Localization.getString("TXT_CLUB_POPUP_AREADYDONE"));
				}
				if (screen != null)
					screen.responseFinish(success);
			}
		}
		else
		{
			// Any non-success status is shown with the same already-done text as a false result.
			ErrorPopup2 ep = (object)m_game.getUI().showScreenOver(42) as ErrorPopup2;
			ep.setContent(Localization.getString("TXT_CLUB_POPUP_AREADYDONE"));
			if (screen != null)
			{
				screen.responseFinish(false);
			}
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
