/*
 * Sends a defender running to a driver's drive target to try a steal. enter starts the run, aims
 * steering at driveTarget, grounds the player and queues ManToMan as the next state. execute faces
 * the ball (or the basket if holding it), follows the owner's steering target, and starts a steal
 * animation once in range. handleMessage resolves the STEAL and FINISHED messages.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class DriveInterception : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static DriveInterception()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    player.startAnimation(AnimationNames.RUN, (PriorityQueue) null, false, false, true);
    // steeringTarget is given the driveTarget object itself, so later copies into driveTarget also
    // move this target.
    player.steeringTarget = player.driveTarget;
    p_stateMachine.nextState = (ActionState) ManToMan.instance();
    player.height = 0.0;
    player.steering.arriveOn();
    player.useFacing = true;
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    Player player1 = p_stateMachine.player;
    string name = player1.animation.name;
    Ball ball = player1.match.ball;
    Player owner = ball.owner;
    if (!player1.hasBall())
      player1.face(ball.location, p_alpha);
    else
      player1.face(player1.team.opposingBasket.location, p_alpha);
    if (name == AnimationNames.STEAL && (UnityEngine.Object) player1 != (UnityEngine.Object) owner)
      player1.trackBall(p_alpha);
    // Nothing more happens while the ball has no owner, because Unity's bool conversion is false
    // for a null object.
    if (!(bool) owner)
      return;
    player1.steeringTarget = owner.steeringTarget;
    // A steal animation starts only when not already stealing and within steal range, and arrive
    // steering is switched off for it.
    if (name == AnimationNames.STEAL || !player1.inStealRange(owner))
      return;
    PriorityQueue p_queue = new PriorityQueue();
    p_queue.enqueue((IPriorityQueueElement) new StealCommand(player1.id));
    p_queue.enqueue((IPriorityQueueElement) new FinishedCommand(player1.id));
    // stealSuccess is rolled again when the STEAL message arrives, and only that second roll
    // decides whether stealBall runs.
    bool p_success = ProbabilityCalculator.instance().stealSuccess(p_stateMachine.player);
    player1.startAnimation(AnimationNames.STEAL, p_queue, false, p_success, true);
    player1.steering.arriveOff();
  }

  public virtual void exit(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    player.steering.arriveOff();
    player.useFacing = false;
    // Heading is set from facing, so the player keeps the direction it faced during the
    // interception.
    player.heading.copy(player.facing);
    player.setHeading(player.heading);
  }

  /// <summary>
  /// Takes the ball and shows defense feedback when the defend button was used. It makes Dribble
  /// the next state and this player the owner, and charges a turnover to the previous owner if
  /// there was one. It records the steal and stops the player by targeting its own position.
  /// </summary>
  private void stealBall(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    Ball ball = player.match.ball;
    Player owner = ball.owner;
    if (player.defendButtonFlag)
    {
      if (player.team.isHuman)
        player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_DEFENSE, true);
      else
        player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_DEFENSE, false);
    }
    p_stateMachine.nextState = (ActionState) Dribble.instance();
    ball.owner = player;
    if ((UnityEngine.Object) owner != (UnityEngine.Object) null)
      player.team.opposingTeam.statistics.recordTurnover(owner);
    player.team.statistics.recordSteal(player);
    player.steeringTarget = player.position2D;
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    DriveInterception driveInterception = this;
    bool flag = true;
    int type = p_msg.type;
    if (type == AnimationMessage.STEAL)
    {
      if (ProbabilityCalculator.instance().stealSuccess(p_stateMachine.player))
        driveInterception.stealBall(p_stateMachine);
      flag = false;
    }
    else if (type == AnimationMessage.FINISHED)
    {
      // The queued next state is entered, which is ManToMan, or Dribble after a successful steal.
      // finished() is signalled only when the player is not dribbling.
      p_stateMachine.changeToNextState();
      if (!p_stateMachine.player.isDribbling())
        p_stateMachine.finished();
      flag = false;
    }
    return flag;
  }

  public virtual object isInteruptable
  {
    get
    {
      return RuntimeServices.UnboxBoolean((object) true);
    }
  }

  public static ActionState instance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DriveInterception.s_instance))
      DriveInterception.s_instance = (ActionState) new DriveInterception();
    return DriveInterception.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DriveInterception.s_instance))
      return;
    DriveInterception.s_instance = (ActionState) null;
  }
}
