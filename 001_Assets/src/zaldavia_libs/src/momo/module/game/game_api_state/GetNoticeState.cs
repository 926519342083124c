/*
 * Fetches announcements when entered and publishes them in the shared BaseService.apiData table
 * under "announcementVos". enter keeps the returned HttpRequest so that exit can dispose it.
 * onCallFinish marks the call finished whenever m_game is set, whatever the status. update then
 * changes to a queued state, or calls exit when takeState returns null.
 */
using System.Collections;
using UnityEngine;
using System;

[Serializable]
public class GetNoticeState : GameAPIState
{	
	private Game m_game;
	private HttpRequest m_call;
	private bool m_callFinished;

	public GetNoticeState() {}

	public override void enter( GameController p_gameController )
	{
		base.enter( p_gameController );
		m_callFinished = false;
		m_game = p_gameController.game;
		
		Hashtable _params = new Hashtable();
		m_call = ServiceLayer.getService().getNotice(_params, new StringCallback(onCallFinish));
	}

	public override void update( GameController p_gameController, int p_time )
	{
		base.update( p_gameController, p_time );
		
		if(m_callFinished)
		{
			string _state = p_gameController.takeState( GameState.GET_NOTICE );
			if( _state != null ) p_gameController.changeState( _state );
			else exit( p_gameController );
		}
	}

	public override void exit( GameController p_gameController )
	{
		if(m_call != null)
			m_call.dispose();
		
		base.exit( p_gameController );
	}

	private void onCallFinish(string str)
	{
		if( m_game != null )
		{
			m_callFinished = true;
			// apiData is cleared and given an empty list first, so readers still find an ArrayList
			// when decoding fails or the response has no announcementVo.
			BaseService.apiData.Clear();
			BaseService.apiData[ "announcementVos" ] = new ArrayList();
			
			Hashtable _data = MiniJSON.MiniJSON.jsonDecode(str) as Hashtable;
			if(_data != null)
			{
				Hashtable _jsonResponse = _data[ "jsonResponse" ] as Hashtable;
				Hashtable _response = null;
				if(null != _jsonResponse["response"])
					 _response = _jsonResponse[ "response" ] as Hashtable;
				
				if(null != _response && null != _response["announcementVo"])
				{				
					ArrayList _announcementVos = _response[ "announcementVo" ] as ArrayList;
					BaseService.apiData[ "announcementVos" ] = _announcementVos;
				}
			}
		}
		
	}
	
}
