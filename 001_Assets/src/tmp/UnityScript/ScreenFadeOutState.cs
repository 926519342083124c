/*
 * Starts a UI fade-out on entry and holds for a fixed span, counted in p_time, before letting the
 * controller move on.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class ScreenFadeOutState : GameState
{
  private float m_time;
  public ScreenFadeOutState()
  {
  }

  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    UILayer ui = p_gameController.game.getUI();
    ui.fadeOut();
    m_time = 0;
  }

  public override void update(GameController p_gameController, int p_time)
  {
    base.update(p_gameController, p_time);
    m_time += p_time;
    // The next state is checked only after the accumulated time exceeds 501: with a p_time of 16,
    // that is the 32nd update, at 512.
    if (!(m_time <= 501))
    {
      string nextState = p_gameController.takeState(GameState.FADE_OUT_STATE);
      if ((string)null != nextState)
        p_gameController.changeState(nextState);
    }
  }

  public override void exit(GameController p_gameController)
  {
    base.exit(p_gameController);
    UILayer ui = p_gameController.game.getUI();
  }
}
