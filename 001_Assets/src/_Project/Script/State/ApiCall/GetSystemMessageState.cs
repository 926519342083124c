/*
 * Fetches system messages for the user, sending the stored lastDate when there is one, and passes
 * the consumeMessage list to the open system-message overlay. A date in the reply becomes both
 * SystemMessageScreen.s_lastUpdateTime and TimeUtil.SERVERTIME. update leaves the state once the
 * reply has been handled.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class GetSystemMessageState : GameState
{
	private CGameBehavior m_game;
	
	
	private Array m_cards;
	
	
	private bool m_callFinished = false;
	
	public GetSystemMessageState()
	{

	}
	
	
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		
		m_game = p_gameController.game;
		
		Hashtable para = new Hashtable();
		para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
		
		var lastDate = BaseService.apiData[ "lastDate" ];
		// Sent as text, and left out entirely when apiData has no lastDate.
		if (null != lastDate)
			para[ "lastDate" ] = lastDate + "";
		
		
		ServiceLayer.getService().getSystemMessage(para, new StringCallback(delegate(string p_string)
			{
				onCallFinish(p_string);
			}));
		
	}
	
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		
		if (m_callFinished)
		{
			string nextState = (string)p_gameController.takeState(GameState.GET_SYSTEM_MESSAGE);
			if (null != nextState)
				p_gameController.changeState(nextState);
		}
	}
	
	private void onCallFinish(string p_string)
	{
		// Set first, so update moves on whatever the status code.
		m_callFinished = true;
		Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
		Hashtable response = ( data[ "response" ] ) as Hashtable;
		int statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
		
		
		if ((statusCode == ServiceLayer.SERVER_SUCCESS) && (null != response))
		{
			var date = response[ "date" ];
			if (null != date)
			{
				
				// One server time value feeds both the screen's last-update mark and the shared
				// clock.
				SystemMessageScreen.s_lastUpdateTime = long.Parse(date + "");
				TimeUtil.SERVERTIME = long.Parse(date + "");
			}
			
			ArrayList consumeMessage = response[ "consumeMessage" ] as ArrayList;


			if (null != consumeMessage)
			{
				
				// Looked up among over-screens; when the overlay is closed the messages are not
				// shown.
				SystemMessageScreen sysScreen = m_game.getUI().findOverScreenByName("systemMessageScreen") as SystemMessageScreen;
				
				if (sysScreen != null)
					sysScreen.getMessageFinish(consumeMessage);
			}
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
