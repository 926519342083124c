/*
 * Builds the stadium view on entry. It wipes the current layer, adds the speak bar, shows screen
 * 10 as a StadiumScreen, triggers its message, assistant and reward-button cues, and plays a named
 * sound. Each update leaves once the controller returns a next state for SCREEN_STADIUM.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class StadiumScreenState : GameState
{
  public StadiumScreenState()
  {
  }

  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    UILayer ui = p_gameController.game.getUI();
    StadiumScreen stadiumScreen = null;
    ui.wipeCurrent();
    ui.addSpeakBar();
    stadiumScreen = (StadiumScreen)ui.showScreen(10);
    stadiumScreen.showMessageNotice();
    stadiumScreen.showAssistantNotice();
    stadiumScreen.shakeRewardBtn();
    SoundManager.getInstance().play("fight_the_beat", (double)0, -1, null, null, true);
  }

  public override void update(GameController p_gameController, int p_time)
  {
    base.update(p_gameController, p_time);
    string nextState = p_gameController.takeState(GameState.SCREEN_STADIUM);
    if ((string)null != nextState)
      p_gameController.changeState(nextState);
  }

  public override void exit(GameController p_gameController)
  {
    base.exit(p_gameController);
  }
}
