/*
 * Final loading state: on entry it initialises the tutorial, sets loading to 100 and starts the
 * "fight_the_beat" sound.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class GameLoadedState : GameState
{
	public GameLoadedState()
	{
	}
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		Game game = p_gameController.game;
		TutorialController.init(game);
		game.loading = 100;
		
		SoundManager.getInstance().play("fight_the_beat", 0, -1, null, null, true);
	}	
}
