/*
 * Game state that shows overlay screen 14 on entry. It moves on once a successor is linked under
 * MATCH_BUY_BOOSTS.
 */
using System;

[Serializable]
public class MatchBuyBoostsState : GameState
{
	private GameMain m_game;
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_game = p_gameController.game;
		m_game.getUI().showScreenOver(14);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// Until a successor is linked, the overlay stays shown and this state keeps polling.
		string text = p_gameController.takeState(GameState.MATCH_BUY_BOOSTS);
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
