/*
 * Sends a club member setting change, using apiData toUserId and settingType. On success it stores
 * the returned member list on the user's club and redraws the club screen. One status code also
 * opens an info popup, but every reply lets update move on.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class MemberSettingState : GameAPIState
{
	private CGameBehavior m_game;
	
	
	
	
	
	private bool m_callFinished = false;
	
	private HttpRequest m_call;

	private int m_settingType;
	
	public MemberSettingState()
	{

	}
	
	
	public override void enter(GameController p_gameController)
	{
		
		base.enter(p_gameController);
		m_callFinished = false;
		
		m_game = p_gameController.game;
		
		settingClubMember();
	}
	
	private void settingClubMember()
	{
		var para = new Hashtable();
		para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
		
		para[ "toUserId" ] = "" + BaseService.apiData[ "toUserId" ];
		para[ "settingType" ] = "" + BaseService.apiData[ "settingType" ];

		// settingType must parse as an int here, although it is sent as text.
		m_settingType = UnityBuiltins.parseInt(BaseService.apiData[ "settingType" ].ToString());

		
		m_call = ServiceLayer.getService().settingClubMember(para, new StringCallback(delegate(string p_string)
			{
				onCallFinish(p_string);
			}));
	}
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		if (m_callFinished)
		{
			string nextState = (string)p_gameController.takeState(GameState.CLUB_MEMBER_SETING);
			if (null != nextState)
				p_gameController.changeState(nextState);
			if ((null != m_loadScreen))
				m_loadScreen.dispose();
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		if (m_call != null)
			m_call.dispose();
		
		base.exit(p_gameController);
		
		
		m_game = null;
	}
	
	private void onCallFinish(string p_string)
	{
		
		Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
		Array response = null;
		// Converted to an Array only when the response is present.
		if (null != data[ "response" ])
			response = new Array((data[ "response" ] as ArrayList).ToArray());
		var statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
		ClubScreen screen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;
		InfoPopup information = null;
		if (statusCode == ServiceLayer.SERVER_SUCCESS)
		{
			if (null != response)
			{
				// The user's cached member list is replaced before the redraw, so both show the
				// same list.
				m_game.user.club.clubMember = response;
				if ((null != screen))
					screen.updateClubMember(response);
			}
			m_callFinished = true;
		}
		if (statusCode == 13023)
		{
			m_callFinished = true;
		}
		// Besides success, 13023 and 13026 are checked; 13026 also opens an InfoPopup with a
		// localized message and no icon.
		if (statusCode == 13026)
		{
			information = m_game.getUI().showScreenOver((int)UIScreen.InfoPopup) as InfoPopup;
			information.showIcon(false);
			information.setContent(Localization.getString("TXT_CLUB_MAX_MAIN"));
			m_callFinished = true;
		}
		// Set unconditionally, so any status code, listed or not, ends the state on the next
		// update.
		m_callFinished = true;
	}
}
