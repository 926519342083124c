/*
 * Ends the match. On entry both teams huddle, the ball waits, the time bar refills and the
 * registered callbacks fire through the base class. Execute is empty, so only a message moves the
 * state on: a sideline-training message goes to SidelineIdle, and unhandled messages fall back to
 * the state machine's own handling. Leaving resets the match and returns every player of both
 * teams to their side location in idle states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class GameOver : MatchState
{
  [NonSerialized]
  private static MatchState s_instance = null;
  public GameOver()
  {
  }

  static GameOver()
  {
  }

  public override void enter(MatchStateMachine p_stateMachine)
  {
    Match match = p_stateMachine.model;
    match.awayTeam.controller.changeState(TeamHuddle.instance());
    match.homeTeam.controller.changeState(TeamHuddle.instance());
    match.ball.controller.changeState(Wait.instance());
    match.timeBar.fill();
    // Fires the listeners registered on this shared instance after the teams, ball and time bar
    // are already set.
    base.enter(p_stateMachine);
  }

  public override void execute(MatchStateMachine p_stateMachine, double p_alpha)
  {
  }

  public override void exit(MatchStateMachine p_stateMachine)
  {
    // The match model is reset first; the two loops then apply the same three steps to the away
    // players and then the home players.
    p_stateMachine.model.reset();
    IEnumerator awayPlayers = UnityRuntimeServices.GetEnumerator(p_stateMachine.model.awayTeam.allPlayers);
    while (awayPlayers.MoveNext())
    {
      object current = awayPlayers.Current;
      Player player = current as Player;
      UnityRuntimeServices.Update(awayPlayers, current);
      player.position2D.copy(player.sideLocation);
      player.actionController.changeState(IdleAction.instance());
      player.controller.changeState("Idle");
    }
    IEnumerator homePlayers = UnityRuntimeServices.GetEnumerator(p_stateMachine.model.homeTeam.allPlayers);
    while (homePlayers.MoveNext())
    {
      object current = homePlayers.Current;
      Player player = current as Player;
      UnityRuntimeServices.Update(homePlayers, current);
      player.position2D.copy(player.sideLocation);
      player.actionController.changeState(IdleAction.instance());
      player.controller.changeState("Idle");
    }
  }

  public override bool handleMessage(GameMessage p_msg, MatchStateMachine p_stateMachine)
  {
    bool handled = false;
    int messageType = p_msg.type;
    if (messageType == MatchMessage.TRAINING_SIDELINE)
    {
      p_stateMachine.changeState(SidelineIdle.instance());
      handled = true;
    }
    // Returning false lets MatchStateMachine try its own fallbacks.
    return handled;
  }

  public static MatchState instance()
  {
    if (RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = new GameOver();
    return s_instance;
  }

  public static void releaseInstance()
  {
    if (!RuntimeServices.EqualityOperator(null, s_instance))
      s_instance = null;
  }
}
