/*
 * Match-running state. On entry it starts the crowd loop and removes the loading spinner overlay.
 * Each update then advances the match in fixed 32-unit steps, scaled by a speed factor, followed
 * by one remainder step.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class InMatchState : GameState
{
	[NonSerialized]
	private static int s_timeStep = 0x20;
	/// <summary>
	/// Equal to 1/32, or 0.03125. It converts elapsed time into step fractions.
	/// </summary>
	[NonSerialized]
	private static double s_timeStepReciprocal = 1f / s_timeStep;

	public override void enter(GameController p_gameController)
	{
		SoundManager.getInstance().play("crowdcheer_medium_loop", 0, -1, null, null, true);
		UILayer uI = p_gameController.game.getUI();
		LoadingPopupV2 loadingPopupV = (LoadingPopupV2)uI.findOverScreenByName("LoadSpinner");
		// The spinner is disposed only if the over-screen lookup found it.
		if (!RuntimeServices.EqualityOperator(null, loadingPopupV))
		{
			loadingPopupV.dispose();
		}
	}

	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		GameMain game = p_gameController.game;
		Match match = game.getMatch();
		MessageDispatcher instance = MessageDispatcher.getInstance();
		double num = p_time * s_timeStepReciprocal;
		float num2 = 1;
		// The speed factor stays 1 once the time bar is full. Before that it comes from
		// DECISION_POINT_SPEED_FACTOR, and the test flag below forces it back to 1.
		if (!(match.timeBar.fillPercent() >= 1))
		{
			num2 = (float)GameSettings.instance().getProperty("DECISION_POINT_SPEED_FACTOR");
		}
		if (TestValues.s_normalTime)
		{
			num2 = 1;
		}
		double num3 = p_time;
		// The UI is updated with unscaled time, before the scaling is applied.
		updateUI(num3, false, game);
		num3 *= num2;
		// Example: p_time 80 at factor 2 gives 160. Four full steps of 32 bring it down to 32,
		// which is not above 32, so the loop stops. Each full step uses interval 32/2 = 16.
		for (double num4 = s_timeStep / num2; num3 > s_timeStep; instance.dispatchDelayedMessages(1.0), num3 -= s_timeStep, game.updateCamera(1.0))
		{
			match.update(1.0, s_timeStep, (int)num4);
		}
		// The remaining 32 gives a fraction of 1.0 and an interval of 32/2 = 16.
		double num5 = num3 * s_timeStepReciprocal;
		int interval = (int)(num3 / num2);
		match.update(num5, num3, interval);
		instance.dispatchDelayedMessages(num5);
		// The 3D root gets unscaled time divided by 32.
		game.getRoot3D().update((float)num);
		game.updateCamera(num5);
		return;
	}

	public virtual void updateUI(double p_delta, bool p_isSimulating, GameMain p_game)
	{
		p_game.getMatch().timeBar.update(p_delta);
		return;
	}
}
