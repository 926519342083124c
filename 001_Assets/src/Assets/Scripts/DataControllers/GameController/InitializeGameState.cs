/*
 * Sets a 30 fps target, sets loading to 1 + 7 = 8 and starts game initialisation, then moves
 * straight to LOAD_JSON_STATE.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class InitializeGameState : GameState
{
	public InitializeGameState()
	{
	}
	
	[System.NonSerialized]
	static private float LOADING_WEIGHT = 1;
	[System.NonSerialized]
	static private float LOADING_START = 7;

	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
	}
	
	/// <summary>
	/// All the work is in update and the state changes in the same call, so it runs once per entry.
	/// </summary>
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		Application.targetFrameRate = 30;
		p_gameController.game.loading = LOADING_WEIGHT + LOADING_START;
		
		p_gameController.game.startInit();
		
		p_gameController.changeState(LOAD_JSON_STATE);
	}
	
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
	}
}
