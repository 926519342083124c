/*
 * Transition state that links LANDING_TO_MATCH to ENTER_MATCH_STATE, and that to IN_MATCH_STATE.
 * It then moves to the first hop.
 */
using System;

[Serializable]
public class LandingToMatchState : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		p_gameController.connectState(GameState.LANDING_TO_MATCH, GameState.ENTER_MATCH_STATE);
		p_gameController.connectState(GameState.ENTER_MATCH_STATE, GameState.IN_MATCH_STATE);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor leaves this state active.
		string text = p_gameController.takeState(GameState.LANDING_TO_MATCH);
		if (null != text)
		{
			p_gameController.changeState(text);
		}
	}
}
