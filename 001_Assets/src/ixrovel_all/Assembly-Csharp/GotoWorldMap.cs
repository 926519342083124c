/*
 * Navigation state that leads to the world map. It passes through GET_WORLDMAP to SCREEN_WORLDMAP,
 * with no fades.
 */
using System;

[Serializable]
public class GotoWorldMap : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// Two links: this key leads to the fetch step, and the fetch step leads to the screen.
		p_gameController.connectState(GameState.GOTO_WORLDMAP, GameState.GET_WORLDMAP);
		p_gameController.connectState(GameState.GET_WORLDMAP, GameState.SCREEN_WORLDMAP);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor keeps this state waiting.
		string text = p_gameController.takeState(GameState.GOTO_WORLDMAP);
		if (null != text)
		{
			p_gameController.changeState(text);
		}
	}
	public override void exit(GameController p_gameController)
	{
		base.exit(p_gameController);
	}
}
