/*
 * Sends a club donation request for the current user and reacts to the reply. On success it passes
 * the response to the open clubScreen's showClubDonate. On the OUTOF_CLUB code it shows a popup
 * whose callback sends GOTO_STADIUM. onCallFinish marks the call finished for every status, after
 * which update switches to the state queued under CLUB_DONATE and disposes the loading screen.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ClubDonateState : GameAPIState
{
	private GameMain m_game;
	
	private bool m_callFinished;
	
	private HttpRequest m_call;
	
	public ClubDonateState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		clubDonate();
	}

	private void clubDonate()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		m_call = ServiceLayer.getService().clubDonate(hashtable, new StringCallback(onCallFinish));
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string text = p_gameController.takeState(GameState.CLUB_DONATE);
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
		Hashtable hashtable3 = (Hashtable)hashtable2["response"];
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		ClubScreen obj = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
		// Set before the status checks, so update leaves the state whatever code the server
		// returned.
		m_callFinished = true;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != hashtable3 && null != obj)
			{
				obj.showClubDonate(hashtable3);
			}
		}
		else if (ServiceLayer.OUTOF_CLUB == num)
		{
			ErrorPopup2 errorPopup = m_game.getUI().showScreenOver(42) as ErrorPopup2;
			((BasePopup)errorPopup).showIcon(false);
			((BasePopup)errorPopup).setContent(Localization.getString("TXT_OUTOF_CLUB"));
			// The game is copied into a local so the popup callback still has it after exit sets
			// m_game to null.
			GameMain game = m_game;
			((BasePopup)errorPopup).addCallback(new ActionCallback(() => game.handleMessage(0, GameState.GOTO_STADIUM)));
		}
	}
}
