/*
 * Jogs a player who has just gained the ball toward their steering target. enter credits a
 * turnover to the last opposing toucher unless the ball came off a rebound, makes this player the
 * owner, and turns on jog speed, speed-matched animation and arrive steering. execute reports
 * arrival and hands over to DribbleIdle once the player is inside their bounding radius. exit
 * restores normal speed and turns off speed matching and steering.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class DribbleJog : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static DribbleJog()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    Ball ball = player.match.ball;
    // A turnover is recorded only when the last toucher exists, belongs to the other team and the
    // ball is not a rebound, so a same-team touch records nothing.
    if ((UnityEngine.Object) ball.lastTouch != (UnityEngine.Object) null && (UnityEngine.Object) ball.lastTouch.team != (UnityEngine.Object) player.team && !ball.rebound)
      ball.lastTouch.team.statistics.recordTurnover(ball.lastTouch);
    player.match.ball.owner = player;
    player.team.playerHasBall(player.position);
    player.dribbleJogSpeed();
    player.animationMatchSpeed = true;
    player.startAnimation(AnimationNames.JOGGING_WITH_THE_BALL, (PriorityQueue) null, true, true, true);
    player.steering.arriveOn();
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    Player player = p_stateMachine.player;
    // Two thresholds are used: within 1.0 the team is told the player arrived, and within
    // boundingRadius the state ends and control passes to DribbleIdle.
    if (player.atTarget(1.0))
      player.team.playerArrived(player.position);
    if (player.atTarget(player.boundingRadius))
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
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleJog.s_instance))
      DribbleJog.s_instance = (ActionState) new DribbleJog();
    return DribbleJog.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleJog.s_instance))
      return;
    DribbleJog.s_instance = (ActionState) null;
  }
}
