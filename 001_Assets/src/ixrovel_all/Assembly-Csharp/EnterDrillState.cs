/*
 * Game state that shows screen 28 and loads the human team's 3D scene on entry.
 */
using System;

[Serializable]
public class EnterDrillState : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		GameMain game = p_gameController.game;
		UILayer uI = game.getUI();
		uI.showScreen(28);
		game.getRoot3D().load3D(game.getMatch().humanTeam);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		Chunk3D.loading();
		// Chunk3D.loading() runs every update. Only after completion does the state bring in the
		// match and training UI and change state.
		if (Chunk3D.completed())
		{
			string text = p_gameController.takeState(GameState.ENTER_DRILL_STATE);
			if (null != text)
			{
				GameMain game = p_gameController.game;
				UILayer uI = game.getUI();
				uI.fadeInMatchUI();
				uI.showTrainingUI();
				p_gameController.changeState(text);
			}
		}
	}
}
