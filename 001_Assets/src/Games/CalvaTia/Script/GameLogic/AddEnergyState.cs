/*
 * Asks the server to add energy for the current user and waits for the answer before moving on.
 * enter resets m_status and sends the user id. parseResponse runs when the service calls back: it
 * updates the user's energy and the refill popup, then stores the status code. update checks that
 * code each tick and, once it equals SERVER_SUCCESS, changes to the state connected to ADD_ENERGY.
 */
using System;
using System.Collections;
using MiniJSON;

[System.SerializableAttribute]
public class AddEnergyState : GameState
{
	private GameMain m_game;
	private int m_status;

	public AddEnergyState()
	{
		m_status = -1;
	}
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// Reset on every entry because the controller keeps one instance of this state and reuses
		// it, so a code left from an earlier visit would pass the check in update at once.
		m_status = -1;
		
		m_game = p_gameController.game;
		
		System.Collections.Hashtable request=new System.Collections.Hashtable();
		
		request["userId"]=((BaseUser)this.m_game.user).userId;
		
		ServiceLayer.getService().addEnergy(request,new StringCallback(parseResponse));
	}
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		if( ServiceLayer.SERVER_SUCCESS == m_status )
		{
			string m_nextState = p_gameController.takeState( GameState.ADD_ENERGY );
			if( null != m_nextState )
			p_gameController.changeState( m_nextState );
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
	}
	private void parseResponse(string p_string)
	{
		Hashtable responseJson=MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
		
		Hashtable jsonResponse=responseJson["jsonResponse"] as Hashtable;
		
		int statusCode=-1;
		
		
		if(null!=jsonResponse)
		{
			if(null!=jsonResponse["response"])
			{
				User userInfo=this.m_game.user;
				
				
				int currEnergy=int.Parse( jsonResponse["response"].ToString());
				
				// An unchanged value changes nothing: if the server answers 10 and the user
				// already has 10, neither energy nor clockResets is touched.
				if(currEnergy!=userInfo.currEnergy)
				{
					
					userInfo.setCurrEnergy(currEnergy);
					
					userInfo.clockResets-=1;
				}
				
				UILayer layer=this.m_game.getUI();
				
				EnergyRefillPopup popup=layer.findOverScreenByName("energyRefillRoot") as EnergyRefillPopup;
				
				popup.refreshNumbers();
				
			}
			if(null!=jsonResponse["statusCode"])
			statusCode=int.Parse(jsonResponse["statusCode"].ToString());
			
		}
		
		m_status=statusCode;
	}
}
