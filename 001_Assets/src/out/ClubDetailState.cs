/*
 * Fetches a club's details for the clubId in BaseService.apiData and shows them in a new
 * ClubDetailScreen attached to whichever club screen is open. getDetail picks the callback by
 * whether the user already belongs to a club: onCallFinish2 attaches to clubScreen and
 * onCallFinish to beforeInClubScreen. Both callbacks set m_callFinished only on a success status
 * with a non-null response. update polls that flag, switches to the queued CLUB_DETAIL state and
 * disposes the loading screen, and exit disposes the pending request.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ClubDetailState : GameAPIState
{
	private GameMain m_game;
	
	private bool m_callFinished;
	
	private HttpRequest m_call;
	
	public ClubDetailState()
	{
	}

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		m_game = p_gameController.game;
		getDetail();
	}

	private void getDetail()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["userId"] = ((BaseUser)m_game.user).userId;
		hashtable["clubId"] = RuntimeServices.op_Addition(string.Empty, BaseService.apiData["clubId"]);
		if (m_game.user.hasInClub)
		{
			// The request handle is kept so exit can dispose it if the state is left before the
			// reply arrives.
			m_call = ServiceLayer.getService().getClubDetail(hashtable, new StringCallback(onCallFinish2));
		}
		else
		{
			m_call = ServiceLayer.getService().getClubDetail(hashtable, new StringCallback(onCallFinish));
		}
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string text = p_gameController.takeState(GameState.CLUB_DETAIL);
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
		// The screen is looked up by name and may be absent. The detail screen is still built, but
		// it is only attached when that screen is found.
		BeforeInClubScreen obj = m_game.getUI().findScreenByName("beforeInClubScreen") as BeforeInClubScreen;
		// On any failing code m_callFinished stays false, so update keeps this state active.
		if (num == ServiceLayer.SERVER_SUCCESS && null != hashtable3)
		{
			Array userClubInfoVos = new Array(((ArrayList)hashtable3["userClubInfoVos"]).ToArray());
			Hashtable hashtable4 = hashtable3;
			ClubDetailScreen clubDetailScreen = new ClubDetailScreen(m_game);
			clubDetailScreen.show(userClubInfoVos);
			clubDetailScreen.renderDetail(hashtable4);
			if (null != obj)
			{
				// A from value of 2 hides the nearby-club view. A missing or other value hides the
				// create-club view before the detail screen is added.
				if (null != BaseService.apiData["from"] && UnityBuiltins.parseInt(BaseService.apiData["from"].ToString()) == 2)
				{
					obj.hideNearbyClub();
				}
				else
				{
					obj.hideCreateScreen();
				}
				obj.addContainer((UIContainer)clubDetailScreen);
			}
			m_callFinished = true;
		}
	}

	private void onCallFinish2(string p_string)
	{
		Hashtable hashtable = (Hashtable)MiniJSON.MiniJSON.jsonDecode(p_string);
		Hashtable hashtable2 = (Hashtable)hashtable["jsonResponse"];
		Hashtable hashtable3 = (Hashtable)hashtable2["response"];
		int num = UnityBuiltins.parseInt(hashtable2["statusCode"].ToString());
		ClubScreen obj = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
		if (num == ServiceLayer.SERVER_SUCCESS && null != hashtable3)
		{
			Array userClubInfoVos = new Array(((ArrayList)hashtable3["userClubInfoVos"]).ToArray());
			Hashtable hashtable4 = hashtable3;
			ClubDetailScreen clubDetailScreen = new ClubDetailScreen(m_game);
			clubDetailScreen.show(userClubInfoVos);
			clubDetailScreen.renderDetail(hashtable4);
			if (null != obj)
			{
				obj.hideSearchScreen();
				obj.addContainer((UIContainer)clubDetailScreen);
			}
			m_callFinished = true;
		}
	}
}
