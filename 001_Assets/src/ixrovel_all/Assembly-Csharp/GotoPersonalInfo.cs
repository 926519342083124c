/*
 * Navigation state that leads to the personal info screen. On entry it chains a fade-out,
 * GET_PERSONAL_INFO, the screen and a fade-in.
 */
using System;

[Serializable]
public class GotoPersonalInfo : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		p_gameController.connectState(GameState.GOTO_PERSONALINFO, GameState.FADE_OUT_STATE);
		// Each link tells the state named on the left which state follows it, so this order is the
		// order the states run in.
		p_gameController.connectState(GameState.FADE_OUT_STATE, GameState.GET_PERSONAL_INFO);
		p_gameController.connectState(GameState.GET_PERSONAL_INFO, GameState.SCREEN_PERSONALINFO);
		p_gameController.connectState(GameState.SCREEN_PERSONALINFO, GameState.FADE_IN_STATE);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor keeps this state active for another update.
		string text = p_gameController.takeState(GameState.GOTO_PERSONALINFO);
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
