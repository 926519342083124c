/*
 * Navigation state that leads to the stadium screen. It refreshes promotion tickers before linking
 * a fade-out, the stadium screen and a fade-in.
 */
using System;

[Serializable]
public class GotoStadium : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		// The tickers are refreshed on entry, ahead of the link registrations and any state
		// change.
		PromotionUtil.refreshTickers(p_gameController.game);
		p_gameController.connectState(GameState.GOTO_STADIUM, GameState.FADE_OUT_STATE);
		p_gameController.connectState(GameState.FADE_OUT_STATE, GameState.SCREEN_STADIUM);
		p_gameController.connectState(GameState.SCREEN_STADIUM, GameState.FADE_IN_STATE);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor leaves this state active until the next update.
		string text = p_gameController.takeState(GameState.GOTO_STADIUM);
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
