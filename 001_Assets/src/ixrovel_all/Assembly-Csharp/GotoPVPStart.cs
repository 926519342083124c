/*
 * Navigation state that leads to the PvP start screen. On entry it chains a fade-out, GET_PVPINFO,
 * the start screen and a fade-in.
 */
using System;

[Serializable]
public class GotoPVPStart : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		p_gameController.connectState(GameState.GOTO_PVP_START, GameState.FADE_OUT_STATE);
		p_gameController.connectState(GameState.FADE_OUT_STATE, GameState.GET_PVPINFO);
		// The GET step comes before the screen in the chain, so the screen state is entered only
		// after that step moves on.
		p_gameController.connectState(GameState.GET_PVPINFO, GameState.SCREEN_PVP_START);
		p_gameController.connectState(GameState.SCREEN_PVP_START, GameState.FADE_IN_STATE);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// The state moves only when a successor for GOTO_PVP_START comes back. A null result
		// retries next update.
		string text = p_gameController.takeState(GameState.GOTO_PVP_START);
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
