/*
 * Either requests a club interaction or resets its cooldown, depending on whether apiData's reset
 * value equals "true", and updates the open clubInteractionPopUp from the reply.
 * requestInteraction and resetInteraction each send one call and keep its handle for exit to
 * dispose. onCallFinish and onResetFinish turn the status code into popup changes and set
 * m_callFinished. update polls that flag, switches to the state queued under CLUB_INTERACTION and
 * disposes the loading screen.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ClubInteractionState : GameAPIState
{
	private GameMain m_game;
	
	private bool m_callFinished;
	
	private HttpRequest m_call;
	
	public ClubInteractionState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		// Any reset value other than the string "true", including a missing one, leads to a normal
		// interaction request.
		if (RuntimeServices.EqualityOperator(BaseService.apiData["reset"], "true"))
		{
			resetInteraction();
		}
		else
		{
			requestInteraction();
		}
	}

	private void requestInteraction()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		// interactionType is forwarded from apiData as a string.
		hashtable["interactionType"] = RuntimeServices.op_Addition(string.Empty, BaseService.apiData["interactionType"]);
		m_call = ServiceLayer.getService().requestInteraction(hashtable, new StringCallback(onCallFinish));
	}

	private void resetInteraction()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		m_call = ServiceLayer.getService().resetCooldown(hashtable, new StringCallback(onResetFinish));
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string text = p_gameController.takeState(GameState.CLUB_INTERACTION);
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
		bool flag = false;
		if (null != hashtable2["response"])
		{
			flag = bool.Parse(hashtable2["response"].ToString());
		}
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		ClubInteractionPopUp obj = m_game.getUI().findScreenByName("clubInteractionPopUp") as ClubInteractionPopUp;
		InfoPopup infoPopup = null;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != obj)
			{
				// A successful request enables the popup button and starts its timer; a successful
				// reset, below, does the reverse.
				obj.enabledBtn(true);
				obj.startTime();
			}
			m_callFinished = true;
		}
		// Codes are tested with independent ifs. Only success and the listed codes set
		// m_callFinished, so any other code leaves update waiting.
		if (num == 13018)
		{
			m_callFinished = true;
		}
		if (num == 13020)
		{
			m_callFinished = true;
		}
		if (num == 13021)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("TXT_LABEL_CLUB_INT_NO_TIMES"));
			m_callFinished = true;
		}
		if (num == 13019)
		{
			infoPopup = (m_game.getUI().showScreenOver(41) as InfoPopup);
			((BasePopup)infoPopup).showIcon(false);
			((BasePopup)infoPopup).setContent(Localization.getString("您已被踢出球会"));
			// The game is captured in a local because exit clears m_game before the popup callback
			// may run.
			GameMain game = m_game;
			((BasePopup)infoPopup).addCallback(new ActionCallback(() => game.handleMessage(0, GameState.GOTO_STADIUM)));
			m_callFinished = true;
		}
	}

	private void onResetFinish(string p_string)
	{
		Hashtable hashtable = (Hashtable)MiniJSON.MiniJSON.jsonDecode(p_string);
		Hashtable hashtable2 = (Hashtable)hashtable["jsonResponse"];
		bool flag = false;
		if (null != hashtable2["response"])
		{
			flag = bool.Parse(hashtable2["response"].ToString());
		}
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		ClubInteractionPopUp obj = m_game.getUI().findScreenByName("clubInteractionPopUp") as ClubInteractionPopUp;
		if (num == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != obj)
			{
				obj.enabledBtn(false);
				obj.endTime();
			}
			m_callFinished = true;
		}
		// The reset reply finishes the call only on success or on code 1020. On success the
		// popup's button is disabled and its timer ended.
		if (num == 1020)
		{
			m_callFinished = true;
		}
	}
}
