/*
 * Transition state from a match back to landing. It chains unloading the 3D scene, unloading
 * assets, preloading the roster and the landing fade-in.
 */
using System;

[Serializable]
public class MatchToLandingState : GameState
{
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		p_gameController.connectState(GameState.MATCH_TO_LANDING, GameState.UNLOAD3D_STATE);
		// The order matters, since each state reads only its own link. The scene unload runs
		// before the asset unload, and both run before the roster preload.
		p_gameController.connectState(GameState.UNLOAD3D_STATE, GameState.UNLOADASSETS_STATE);
		p_gameController.connectState(GameState.UNLOADASSETS_STATE, GameState.PRELOAD_ROSTER_STATE);
		p_gameController.connectState(GameState.PRELOAD_ROSTER_STATE, GameState.LANDING_FADEIN_STATE);
	}
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		// A null successor keeps this state active.
		string text = p_gameController.takeState(GameState.MATCH_TO_LANDING);
		if (null != text)
		{
			p_gameController.changeState(text);
		}
	}
}
