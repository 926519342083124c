/*
 * Navigation state that goes straight to the PvP search screen. There is no fade or fetch step in
 * between.
 */
using System;

[Serializable]
public class GotoPVPSearch : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// Only one link is registered, so the next hop is the search screen itself.
		p_gameController.connectState(GameState.GOTO_PVP_SEARCH, GameState.SCREEN_PVP_SEARCH);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// With a null successor, the state waits for the next update.
		string text = p_gameController.takeState(GameState.GOTO_PVP_SEARCH);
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
