/*
 * Builds the championship menu, wiring each match button to a game state change sent through
 * m_game.handleMessage: one entry leads to PvP search, one to the world map and one to the
 * time-limited screen.
 */
using System;

using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ChampionshipScreen : UIWindowWithBar
{
	public	ChampionshipScreen( GameMain p_game ) : base( p_game )
	{
		this.parseFile( "UIData/ChampionshipScreen" );
		this.name = "championshipScreen";
		this._setupLocal();
	}
	
	private	void	_setupLocal()
	{
		var	match1	= this.getView( "match1" ) as UIButton;
		var pvpBtn  = this.getView( "pvpBtn") as UIButton;
		// A user with a pvpGroup above zero gets pvpBtn instead of match1; both lead to toPvp, and
		// wipeCallbacks clears callbacks pvpBtn already holds before the new one is added.
		if ( m_game.user.pvpGroup > 0)
		{
			match1.visible = false;
			pvpBtn.visible = true;
			pvpBtn.wipeCallbacks();
			pvpBtn.addClickCallback( new ActionCallback(toPvp) );
		}
		else
		{
			match1.visible = true;
			pvpBtn.visible = false;
			match1.addClickCallback( new ActionCallback(toPvp) );
		}
		
		var	match2	= this.getView( "match2" ) as UIButton;
		match2.addClickCallback( new ActionCallback(toLeague) );
		
		var	match4	= this.getView( "match4" ) as UIButton;
		match4.addClickCallback( new ActionCallback(toTimeLimit) );
	}
	
	private	void	toPvp()
	{
		m_game.handleMessage( GameMessage.NONE, GameState.GOTO_PVP_SEARCH );
	}
	
	private	void	toLeague()
	{
		m_game.handleMessage( GameMessage.NONE, GameState.GOTO_WORLDMAP );
	}
	
	private	void	toTimeLimit()
	{
		m_game.handleMessage( GameMessage.NONE, GameState.SCREEN_TIMELIMIT );
	}
}
