/*
 * Wipes the current and over layers and shows screen 51 on entry. Each update switches to the
 * controller's next state for SCREEN_TRAINPLAYER when one is returned, and stays otherwise.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class TrainPlayerScreenState : GameState
{
  public TrainPlayerScreenState()
  {
  }

  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    UILayer ui = p_gameController.game.getUI();
    ui.wipeCurrent();
    ui.wipeOver();
    ui.showScreen(51);
  }

  public override void update(GameController p_gameController, int p_time)
  {
    base.update(p_gameController, p_time);
    string nextState = p_gameController.takeState(GameState.SCREEN_TRAINPLAYER);
    if ((string)null != nextState)
      p_gameController.changeState(nextState);
  }

  public override void exit(GameController p_gameController)
  {
    base.exit(p_gameController);
  }
}
