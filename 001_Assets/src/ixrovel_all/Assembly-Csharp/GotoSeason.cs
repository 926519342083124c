/*
 * Navigation state that leads to the season screen. It passes through GET_LEAGUENPCINFO, with no
 * fade-out or fade-in.
 */
using System;

[Serializable]
public class GotoSeason : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// Two links only: this key leads to the league NPC info step, and that step leads to the
		// screen.
		p_gameController.connectState(GameState.GOTO_SEASON, GameState.GET_LEAGUENPCINFO);
		p_gameController.connectState(GameState.GET_LEAGUENPCINFO, GameState.SCREEN_SEASON);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// With a null successor, the state stays and retries.
		string text = p_gameController.takeState(GameState.GOTO_SEASON);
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
