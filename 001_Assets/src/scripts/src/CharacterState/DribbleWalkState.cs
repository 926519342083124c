/*
 * Walks a player who has just gained the ball to their steering target while dribbling. enter
 * charges a turnover to a last opposing toucher when the ball is not a rebound, takes ownership,
 * and turns on walk speed, speed-matched animation and arrive steering. execute reports arrival
 * and hands over to DribbleIdle near the target. exit restores normal speed and switches off speed
 * matching and steering.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class DribbleWalk : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static DribbleWalk()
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
    player.dribbleWalkSpeed();
    player.animationMatchSpeed = true;
    player.startAnimation(AnimationNames.WALKING_WITH_THE_BALL, (PriorityQueue) null, true, true, true);
    player.steering.arriveOn();
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    Player player = p_stateMachine.player;
    if (player.atTarget(1.0))
      player.team.playerArrived(player.position);
    // Arrival within 1.0 is reported to the team, but the state only ends within 0.25. At a
    // distance of 0.5, for example, playerArrived is called on every tick until the player closes
    // the last gap.
    if (player.atTarget(0.25))
    {
      p_stateMachine.changeState((ActionState) DribbleIdle.instance());
      p_stateMachine.finished();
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
    player.animationMatchSpeed = false;
    player.steering.arriveOff();
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    return true;
  }

  public static ActionState instance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleWalk.s_instance))
      DribbleWalk.s_instance = (ActionState) new DribbleWalk();
    return DribbleWalk.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleWalk.s_instance))
      return;
    DribbleWalk.s_instance = (ActionState) null;
  }
}
