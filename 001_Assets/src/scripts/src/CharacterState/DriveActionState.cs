/*
 * Carries a ball carrier's drive from its start to a finish. enter decides success, from the drill
 * tracker in single-player training and from ProbabilityCalculator otherwise. It then sets the
 * drive target, may send a defender to intercept, and starts a spin dribble or a plain dribble.
 * execute reads the match's actionResult id on each tick and, on arrival or in dunk range, idles,
 * passes, holds for a steal, or finishes with a shot, layup or dunk. Results are kept on the
 * Player as driveSuccess, fastBreakDrive, driveTarget and isIntermediateDrivePhase for later
 * ticks.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DriveAction : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static DriveAction()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    DriveAction driveAction = this;
    Player player = p_stateMachine.player;
    bool flag = true;
    // In the single-player drill, two candidate points are built three units from the first
    // opposing court player, rotated by plus and minus 1.8849556 rad from the direction back
    // toward the driver. The one nearer the line from the driver to the basket is kept.
    if (player.match.isSingleTraining())
    {
      player.isIntermediateDrivePhase = true;
      player.fastBreakDrive = true;
      player.fastBreak();
      Player player1 = player.team.opposingTeam.courtPlayers[0] as Player;
      // cache is a scratch vector on the player, and v2 aliases it, so rotating v2 also changes
      // cache.
      Vector2D cache = player.cache;
      cache.copy(player.position2D);
      cache.decrementBy((Vector2DImpl) player1.position2D);
      cache.normalize();
      cache.scaleBy(3f);
      Vector2D v1 = new Vector2D();
      v1.copy(cache);
      v1.rotate(-1.8849556f);
      v1.incrementBy((Vector2DImpl) player1.position2D);
      Vector2D v2 = cache;
      v2.rotate(1.8849556f);
      v2.incrementBy((Vector2DImpl) player1.position2D);
      Vector2D location = player.team.opposingBasket.location;
      Line line = player.line;
      line.p1 = (Vector2D) player.position2D;
      line.p2 = (Vector2D) location;
      double num1 = line.perpendicularDistanceToPoint((Vector2DImpl) v1);
      double num2 = line.perpendicularDistanceToPoint((Vector2DImpl) v2);
      // A distance of -1.0 counts as unusable. v1 wins when it is nearer and valid, otherwise v2
      // is used when valid, and if both are -1 cache still holds v2's point because of the alias.
      if (num1 < num2 && num1 != -1.0)
        cache = v1;
      else if (num2 != -1.0)
        cache = v2;
      // steeringTarget receives the vector object itself, while driveTarget receives a copy of its
      // value.
      player.steeringTarget = cache;
      player.driveTarget.copy(cache);
      flag = player.match.drillTracker.actionSuccess(player);
      if (!flag)
        player1.interceptDrive(player.driveTarget);
    }
    else
    {
      // The cutoff is 40% of COURT_WIDTH; if the width were 15, a heuristic of 6 or less gives a
      // half-court drive. Anything farther is a fast-break drive outside training, and success is
      // rolled the same way in both branches.
      if ((double) player.distanceToGoalHeuristic() <= (double) Court.COURT_WIDTH * 0.400000005960464 || player.match.isTraining())
      {
        flag = ProbabilityCalculator.instance().driveSuccess(player);
        player.fastBreakDrive = false;
      }
      else
      {
        flag = ProbabilityCalculator.instance().driveSuccess(player);
        player.fastBreakDrive = true;
      }
      driveAction.calculateDriveLocation(player, flag);
      // A failed drive sends a defender to intercept only once the time bar is full, and before
      // that the player just moves on the fast-break path.
      if (!flag)
      {
        if ((double) player.match.timeBar.fillPercent() >= 1.0)
        {
          Player interceptingDefender = driveAction.getInterceptingDefender(player);
          interceptingDefender.interceptDrive(player.driveTarget);
        }
        else
        {
          player.fastBreak();
          player.isIntermediateDrivePhase = false;
        }
      }
      else if ((double) player.match.timeBar.fillPercent() >= 1.0 && player.defenders.length > 0)
      {
        Player defender = player.defenders[0] as Player;
        bool defendButtonFlag = defender.defendButtonFlag;
        ProbabilityCalculator instance = ProbabilityCalculator.instance();
        if (defendButtonFlag && instance.defendSuccess(defender))
        {
          flag = false;
          driveAction.calculateDriveLocation(player, flag);
          defender.interceptDrive(player.driveTarget);
        }
        else if (!player.fastBreakDrive)
          defender.failedInterceptDrive(player.driveTarget);
      }
      else
      {
        player.fastBreak();
        player.isIntermediateDrivePhase = false;
      }
      if (player.fastBreakDrive)
      {
        // Fast-break drives show one of two feedback texts, each with even odds.
        if ((double) UnityEngine.Random.value < 0.5)
          player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_FASTBREAK1, player.team.isHuman);
        else
          player.match.spawnActionFeedback(player, Localization.TXT_FEEDBACK_FASTBREAK2, player.team.isHuman);
      }
    }
    player.driveSuccess = flag;
    player.dribbleRunSpeed();
    // A spin dribble needs the skill roll, no planned give-and-go and a successful drive. Arrive
    // steering stays off until execute turns it back on.
    if (player.willSpinDribble() && !player.shouldGiveAndGo && player.driveSuccess)
    {
      PriorityQueue p_queue = new PriorityQueue();
      p_queue.enqueue((IPriorityQueueElement) new FinishedCommand(player.id));
      if (driveAction.getDribbleDirection(player) == 0)
        player.startAnimation(AnimationNames.SPIN_DRIBBLE2, p_queue, false, true, true);
      else
        player.startAnimation(AnimationNames.SPIN_DRIBBLE, p_queue, false, true, true);
      player.animationMatchSpeed = false;
      player.useFacing = true;
      player.steering.arriveOff();
      player.skills.useSpinDribble();
      player.skills.useDrive();
    }
    else
    {
      player.animationMatchSpeed = true;
      player.startAnimation(AnimationNames.DRIBBLE, (PriorityQueue) null, true, true, true);
      player.steering.arriveOn();
      player.skills.useDrive();
    }
    // A failed fast-break drive sets the outcome to REBOUND, which execute later treats as a cue
    // to shoot.
    if (!player.fastBreakDrive || flag)
      return;
    player.match.actionResult.id = ActionOutcomes.REBOUND;
  }

  /// <summary>
  /// Picks the spin direction from the sign of the 2D cross product between the direction to the
  /// basket and the direction to the first steering target. A negative result gives 0, which plays
  /// SPIN_DRIBBLE2. Both vectors are the player's scratch buffers and are overwritten here.
  /// </summary>
  private int getDribbleDirection(Player p_player)
  {
    Vector2D cache = p_player.cache;
    cache.copy(p_player.team.opposingBasket.location);
    cache.decrementBy((Vector2DImpl) p_player.position2D);
    cache.normalize();
    Vector2D mVector = p_player.m_vector;
    mVector.copy(p_player.steeringFirstTarget);
    mVector.decrementBy((Vector2DImpl) p_player.position2D);
    mVector.normalize();
    if ((double) cache.crossProduct((Vector2DImpl) mVector) < 0.0)
      return 0;
    return 1;
  }

  private Player getInterceptingDefender(Player p_player)
  {
    Player player1 = (Player) null;
    double num1 = 0.0;
    if ((double) UnityEngine.Random.value <= 1.0)
    {
      // Scans every opposing court player and keeps the one nearest the basket the driver attacks.
      // The first candidate is always taken, so an empty list yields null.
      System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object) p_player.team.opposingTeam.courtPlayers);
      while (enumerator.MoveNext())
      {
        object obj = enumerator.Current;
        Player candidate = obj as Player;
        UnityRuntimeServices.Update(enumerator, obj);
        double num2 = (double) candidate.distanceToPoint((Vector2DImpl) candidate.team.opposingTeam.opposingBasket.location);
        if ((UnityEngine.Object) player1 == (UnityEngine.Object) null || num2 < num1)
        {
          num1 = num2;
          player1 = candidate;
        }
      }
      return player1;
    }
    return p_player.defenders[0] as Player;
  }

  /// <summary>
  /// Ends the intermediate phase, switches the player to fast-break movement and copies the current
  /// steering target into driveTarget.
  /// </summary>
  private void calculateDriveLocation(Player p_player, bool p_success)
  {
    p_player.isIntermediateDrivePhase = false;
    p_player.fastBreak();
    p_player.driveTarget.copy(p_player.steeringTarget);
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    DriveAction driveAction = this;
    Player player = p_stateMachine.player;
    // Steering, animation speed matching and normal facing come back after 30% of the spin
    // animation, or at once when plain dribbling is playing. This undoes what enter switched off
    // for the spin.
    if ((double) player.animation.percentageComplete > 0.300000011920929 || player.animation.name == AnimationNames.DRIBBLE)
    {
      player.steering.arriveOn();
      player.animationMatchSpeed = true;
      player.useFacing = false;
    }
    // Reaching the intermediate target ends that phase and calls fastBreak once.
    if (player.atTarget(player.boundingRadius) && player.isIntermediateDrivePhase)
    {
      player.isIntermediateDrivePhase = false;
      player.fastBreak();
    }
    // Blocked and pass outcomes act only when the player reaches the target, where blocked
    // switches to dribble idle and pass throws to getBestReceiver.
    if (driveAction.blockedOutcome(player.match) && player.atTarget(player.boundingRadius))
    {
      player.dribbleIdle();
    }
    else if (driveAction.passOutcome(player.match) && player.atTarget(player.boundingRadius))
    {
      Player gotoPlayer = driveAction.getBestReceiver(player);
      player.passTo(gotoPlayer);
    }
    else
    {
      // While a steal outcome is set and some opposing player is intercepting, the driver does
      // nothing on this tick.
      if (driveAction.stealOutcome(player.match) && !driveAction.noDefender(player.team))
        return;
      // A REBOUND outcome, or no interceptor together with a failed drive roll, makes the player
      // shoot on arrival or in dunk range.
      if ((player.inDunkRange() || player.atTarget(player.boundingRadius)) && (driveAction.reboundOutcome(player.match) || driveAction.noDefender(player.team) && !ProbabilityCalculator.instance().driveSuccess(player)))
      {
        // Half of these cases go straight to driveShoot, and the other half lay up when the skills
        // allow it, falling back to driveShoot otherwise.
        if ((double) UnityEngine.Random.value < 0.5)
          driveAction.driveShoot(player);
        else if (player.skills.canLayup(player))
          player.layup();
        else
          driveAction.driveShoot(player);
        return;
      }
      if (player.atTarget(player.boundingRadius))
      {
        player.team.playerArrived(player.position);
        if (player.inDunkRange() && player.driveSuccess)
        {
          driveAction.finishDrive(player);
          return;
        }
        // A failed drive in the single-player drill uses up a shot and restarts play through
        // SingleDrillInbound.
        if (player.match.isSingleTraining() && !player.driveSuccess)
        {
          player.match.drillTracker.useShot();
          player.team.controller.changeState((TeamState) SingleDrillInbound.instance());
          return;
        }
      }
      // Away from the target, dunk range with a successful drive still finishes the drive.
      // Otherwise, a shot is taken only within 1.0 of the target while the player still holds the
      // ball.
      if (player.inDunkRange() && player.driveSuccess)
        driveAction.finishDrive(player);
      else if (player.atTarget(1.0) && player.hasBall())
        driveAction.driveShoot(player);
    }
  }

  private void driveShoot(Player p_player)
  {
    if (p_player.fastBreakDrive)
      p_player.layup();
    else
      p_player.shoot();
  }

  private bool noDefender(Team p_team)
  {
    foreach (Player courtPlayer in p_team.opposingTeam.courtPlayers)
    {
      if (courtPlayer.isIntercepting())
        return false;
    }
    return true;
  }

  /// <summary>
  /// Picks the teammate without the ball whose y is farthest from the middle (COURT_WIDTH * 0.5).
  /// With a width of 15, y 1 scores 6.5 and y 10 scores 2.5, so y 1 wins. Ties keep the earlier
  /// player, and null is returned if every player holds the ball.
  /// </summary>
  private Player getBestReceiver(Player p_player)
  {
    int index1 = 0;
    int length = p_player.team.courtPlayers.Count;
    double num1 = -1.0;
    Player player = (Player) null;
    for (; index1 < length; ++index1)
    {
      Player courtPlayer = p_player.team.courtPlayers[index1];
      double num2 = Math.Abs((double) Court.COURT_WIDTH * 0.5 - (double) courtPlayer.position2D.y);
      if (num1 < num2 && !courtPlayer.hasBall())
      {
        player = courtPlayer;
        num1 = num2;
      }
    }
    return player;
  }

  /// <summary>
  /// Each outcome helper returns false when actionResult is null and otherwise compares its id to
  /// one ActionOutcomes value.
  /// </summary>
  private bool reboundOutcome(Match p_match)
  {
    bool flag = !RuntimeServices.EqualityOperator((object) p_match.actionResult, (object) null);
    if (flag)
      flag = (p_match.actionResult.id == ActionOutcomes.REBOUND ? 1 : 0) != 0;
    return flag;
  }

  private bool blockedOutcome(Match p_match)
  {
    bool flag = !RuntimeServices.EqualityOperator((object) p_match.actionResult, (object) null);
    if (flag)
      flag = (p_match.actionResult.id == ActionOutcomes.BLOCKED_PATH ? 1 : 0) != 0;
    return flag;
  }

  private bool jumpshotOutcome(Match p_match)
  {
    bool flag = !RuntimeServices.EqualityOperator((object) p_match.actionResult, (object) null);
    if (flag)
      flag = (p_match.actionResult.id == ActionOutcomes.DRIVE_AND_JUMPSHOT ? 1 : 0) != 0;
    return flag;
  }

  private bool passOutcome(Match p_match)
  {
    bool flag = !RuntimeServices.EqualityOperator((object) p_match.actionResult, (object) null);
    if (flag)
      flag = (p_match.actionResult.id == ActionOutcomes.PASS ? 1 : 0) != 0;
    return flag;
  }

  private bool stealOutcome(Match p_match)
  {
    bool flag = !RuntimeServices.EqualityOperator((object) p_match.actionResult, (object) null);
    // True for either STEAL or STOLEN: an id equal to STEAL keeps the flag set, and any other id
    // must equal STOLEN.
    if (flag && (p_match.actionResult.id != ActionOutcomes.STEAL ? 0 : 1) == 0)
      flag = (p_match.actionResult.id == ActionOutcomes.STOLEN ? 1 : 0) != 0;
    return flag;
  }

  private void finishDrive(Player p_player)
  {
    DriveAction driveAction = this;
    // isAhead comes first and is cleared before the layup, and fast-break drives then dunk.
    // Otherwise, a DRIVE_AND_JUMPSHOT outcome shoots, and the rest lay up (or shoot) on a 30% roll
    // or when behind the basket, dunking in all other cases.
    if ((bool) p_player.isAhead)
    {
      p_player.isAhead = false;
      p_player.layup();
    }
    else if (p_player.fastBreakDrive)
    {
      p_player.dunk();
    }
    else
    {
      if (driveAction.jumpshotOutcome(p_player.match))
      {
        driveAction.driveShoot(p_player);
      }
      else
      {
        double num = (double) UnityEngine.Random.value;
        if (num < 0.300000011920929 || p_player.behindBasket())
        {
          if (p_player.skills.canLayup(p_player))
            p_player.layup();
          else
            driveAction.driveShoot(p_player);
        }
        else
          p_player.dunk();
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
    player.animationMatchSpeed = false;
    player.useFacing = false;
    player.steering.arriveOff();
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    bool flag = true;
    // When a non-dribble animation such as the spin finishes, plain dribbling restarts and false
    // is returned; everything else returns true.
    if (p_msg.type == AnimationMessage.FINISHED && player.animation.name != AnimationNames.DRIBBLE)
    {
      player.startAnimation(AnimationNames.DRIBBLE, (PriorityQueue) null, true, true, true);
      flag = false;
    }
    return flag;
  }

  public static ActionState instance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DriveAction.s_instance))
      DriveAction.s_instance = (ActionState) new DriveAction();
    return DriveAction.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DriveAction.s_instance))
      return;
    DriveAction.s_instance = (ActionState) null;
  }
}
