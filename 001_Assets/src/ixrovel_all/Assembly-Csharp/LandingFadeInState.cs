/*
 * Game state that installs the landing UI, fades it in and starts looping music. It then waits out
 * a timer before moving to the next linked state.
 */
using System;

[Serializable]
public class LandingFadeInState : GameState
{
	private float m_time;
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		GameMain game = p_gameController.game;
		UILayer uI = game.getUI();
		uI.installLandingUI();
		uI.fadeIn();
		// The timer is reset here so each entry waits the full span again.
		m_time = 0;
		SoundManager.getInstance().play("fight_the_beat", 0, -1, null, null, true);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		m_time += (float)p_time;
		// The state becomes eligible to move on only once the accumulated time exceeds 501.
		if (501 < m_time)
		{
			string text = p_gameController.takeState(GameState.LANDING_FADEIN_STATE);
			if (null != text)
			{
				p_gameController.changeState(text);
			}
		}
	}
}
