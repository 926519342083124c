/*
 * Shows screen 25 after wiping the current layer and polls the controller for a next state under
 * SCREEN_STORE. It keeps GameState's default exit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class StoreScreenState : GameState
{
  public StoreScreenState()
  {
  }

  public override void enter(GameController p_gameController)
  {
    base.enter(p_gameController);
    // A store category of 10 is filled in only when none is set, so an existing choice is kept.
    if (RuntimeServices.EqualityOperator(null, BaseService.apiData["storeCategory"]))
      BaseService.apiData["storeCategory"] = 10;
    UILayer ui = p_gameController.game.getUI();
    ui.wipeCurrent();
    StoreScreen storeScreen = ui.showScreen(25) as StoreScreen;
  }

  public override void update(GameController p_gameController, int p_time)
  {
    base.update(p_gameController, p_time);
    string nextState = p_gameController.takeState(GameState.SCREEN_STORE);
    if ((string)null != nextState)
      p_gameController.changeState(nextState);
  }
}
