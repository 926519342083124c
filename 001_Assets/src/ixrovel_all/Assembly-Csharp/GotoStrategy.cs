/*
 * Navigation state that goes straight to the strategy screen. There is no fade or fetch step
 * between.
 */
using System;

[Serializable]
public class GotoStrategy : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// This single link makes the strategy screen the direct next hop.
		p_gameController.connectState(GameState.GOTO_STRATEGY, GameState.SCREEN_STRATEGY);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor keeps this state active.
		string text = p_gameController.takeState(GameState.GOTO_STRATEGY);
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
