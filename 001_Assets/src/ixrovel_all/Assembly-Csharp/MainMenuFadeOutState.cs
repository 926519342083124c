/*
 * Game state that starts a UI fade-out on entry. It changes state once accumulated time exceeds
 * 501.
 */
using System;

[Serializable]
public class MainMenuFadeOutState : GameState
{
	private float m_time;
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		GameMain game = p_gameController.game;
		UILayer uI = game.getUI();
		uI.fadeOut();
		// The reset here makes each entry wait the full span again.
		m_time = 0;
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		m_time += (float)p_time;
		if (501 < m_time)
		{
			string text = p_gameController.takeState(GameState.MAINMENU_FADEOUT_STATE);
			if (null != text)
			{
				p_gameController.changeState(text);
			}
		}
	}
}
