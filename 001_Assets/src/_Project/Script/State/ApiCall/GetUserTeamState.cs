/*
 * Requests the current user's team info from the service layer and shows it. enter starts the
 * request, and the callback parses the reply. If the call succeeded and the club screen exists,
 * the callback adds a personal info screen showing the response. It then sets a flag that update
 * polls to move to the stored next state and dispose the load screen. exit disposes the pending
 * request.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class GetUserTeamState : GameAPIState
{
	private CGameBehavior m_game;
	
	
	
	
	
	/// <summary>
	/// Reset in enter so that a state entered again waits for its own new reply.
	/// </summary>
	private bool m_callFinished = false;
	
	private HttpRequest m_call;
	
	public GetUserTeamState()
	{

	}
	
	
	public override void enter(GameController p_gameController)
	{
		
		base.enter(p_gameController);
		
		m_callFinished = false;
		
		m_game = p_gameController.game;
		
		
		getTeamDetail();
	}
	
	private void getTeamDetail()
	{
		var para = new Hashtable();
		// Concatenating with an empty string turns the stored userId value into a string
		// parameter.
		para[ "userId" ] = ""
			+ BaseService.apiData[ "userId" ];
		
		m_call = ServiceLayer.getService().getTeamInfo(para, new StringCallback(delegate(string p_string)
			{
				onCallFinish(p_string);
			}));
	}
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if (m_callFinished)
		{
			string nextState = (string)p_gameController.takeState(GameState.GET_USER_TEAM_INFO);
			// If no next state is stored, the state stays put, but the load screen is still
			// disposed.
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
		Hashtable response = ( data[ "response" ] ) as Hashtable;
		int statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
		
		ClubScreen screen = m_game.getUI().findScreenByName("clubScreen") as ClubScreen;

		if ((statusCode == ServiceLayer.SERVER_SUCCESS) && (null != response))
		{

			if(screen != null)
			{
				PersonalInfoScreen personalInfo = new PersonalInfoScreen(m_game);
				
				
				personalInfo.drawOtherUserInfo(response);
				personalInfo.changeBack();

				m_game.getUI().currentLayer.addElement(personalInfo);

				personalInfo.refreshPosition();
			}
		}
		// Set even on failure or when the club screen is absent, so update still leaves this
		// state.
		m_callFinished = true;
	}
}
