/*
 * Navigation state that leads to the player training screen. On entry it chains a fade-out,
 * SCREEN_TRAINPLAYER and a fade-in, with no GET step.
 */
using System;

[Serializable]
public class GotoTrainPlayerState : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		p_gameController.connectState(GameState.GOTO_TRAINPLAYER, GameState.FADE_OUT_STATE);
		// With no fetch step, the training screen directly follows the fade-out.
		p_gameController.connectState(GameState.FADE_OUT_STATE, GameState.SCREEN_TRAINPLAYER);
		p_gameController.connectState(GameState.SCREEN_TRAINPLAYER, GameState.FADE_IN_STATE);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor leaves this state to retry on the next update.
		string text = p_gameController.takeState(GameState.GOTO_TRAINPLAYER);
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
