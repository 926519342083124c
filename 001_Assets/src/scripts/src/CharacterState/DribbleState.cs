/*
 * Runs general dribbling for a ball carrier and picks walking, controlled dribbling or a running
 * dribble on each tick. enter records a turnover against a last opposing toucher and takes
 * ownership. It starts the animation and steering only if Dribble is already the controller's
 * current state. execute picks the pace again, turns a fast-break overlap into offense with a
 * bump, and hands over to DribbleIdle within 0.25 of the target. A DRIVE_STATE message moves the
 * player to DriveAction.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Dribble : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static Dribble()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    Ball ball = player.match.ball;
    if ((UnityEngine.Object) ball.lastTouch != (UnityEngine.Object) null && (UnityEngine.Object) ball.lastTouch.team != (UnityEngine.Object) player.team && !ball.rebound)
      ball.lastTouch.team.statistics.recordTurnover(ball.lastTouch);
    player.match.ball.owner = player;
    player.team.playerHasBall(player.position);
    // When the player's action controller is not currently in Dribble, enter returns here and
    // leaves speed, animation and steering untouched.
    if (!RuntimeServices.EqualityOperator((object) player.actionController.state, (object) Dribble.instance()))
      return;
    this.chooseDribbleAnimation(player);
    player.steering.arriveOn();
  }

  public virtual void chooseDribbleAnimation(Player p_player)
  {
    // In DriveDown with no defender, the player walks if the team walks and the heuristic is under
    // 42, and otherwise dribbles at dribble speed. Any other team state, or a defended player,
    // gets run speed. For example, willWalk with a heuristic of 30 walks, while 50 dribbles.
    if (RuntimeServices.EqualityOperator((object) p_player.team.controller.state, (object) DriveDown.instance()) && !p_player.isDefended())
    {
      double num = (double) p_player.distanceToGoalHeuristic();
      if (p_player.team.willWalk && num < 42.0)
      {
        p_player.walkSpeed();
        p_player.startAnimation(AnimationNames.WALKING_WITH_THE_BALL, (PriorityQueue) null, true, true, true);
      }
      else
      {
        p_player.dribbleSpeed();
        p_player.startAnimation(AnimationNames.DRIBBLE, (PriorityQueue) null, true, true, true);
      }
    }
    else
    {
      p_player.dribbleRunSpeed();
      p_player.startAnimation(AnimationNames.DRIBBLE, (PriorityQueue) null, true, true, true);
    }
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    Player player = p_stateMachine.player;
    // This runs on every tick, so pace and animation follow changes in defence or team state, and
    // startAnimation is called again each time.
    this.chooseDribbleAnimation(player);
    // An overlapping player during a fast break switches the team to offense and is bumped, and
    // the arrival check is skipped on that tick.
    if (player.team.fastBreak && player.overlapping)
    {
      player.team.changeToOffense(true);
      player.bump();
    }
    else
    {
      if (player.atTarget(0.25))
      {
        p_stateMachine.changeState((ActionState) DribbleIdle.instance());
        p_stateMachine.finished();
      }
    }
  }

  public virtual object isInteruptable
  {
    get
    {
      return RuntimeServices.UnboxBoolean((object) true);
    }
  }

  public virtual void exit(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    player.normalSpeed();
    player.steering.arriveOff();
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    if (p_msg.type != AnimationMessage.DRIVE_STATE)
      return true;
    p_stateMachine.changeState((ActionState) DriveAction.instance());
    return false;
  }

  public static ActionState instance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) Dribble.s_instance))
      Dribble.s_instance = (ActionState) new Dribble();
    return Dribble.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) Dribble.s_instance))
      return;
    Dribble.s_instance = (ActionState) null;
  }
}
