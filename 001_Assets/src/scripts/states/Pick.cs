/*
 * Runs a screen-setting player. It picks a defender to block and a second player tied to the
 * screen, moves to a spot beside the defender, switches to SetPick there, and returns home when
 * the pick is judged finished. Team pickPhase selects the mode: at 0 the blocked defender comes
 * from closestDefenderNotDefending for the screener and the second player is that defender's
 * defenseTarget; above 0 the defender is the closest one to team.pickPlayer and the second player
 * is pickPlayer itself. The targets live on the player between ticks, and vector math reuses the
 * players' cache and m_vector objects.
 */
using UnityEngine;

[System.Serializable]
public class Pick : PlayerStateBase {
  private double m_pickAngle;
  /// <summary>
  /// Unit direction from screener to defender at the moment the pick was set. pickFinished measures
  /// how far that direction has turned since.
  /// </summary>
  private Vector2D m_pickFacingAngle;

  public Pick () {
    m_pickFacingAngle = new Vector2D ();
  }

  [System.NonSerialized]
  public static string name = "PICK_STATE";
   
  public override string rulesFileName () {
    return "pick";
  }

  public override void enter (PlayerStateMachine p_stateMachine) {
    Player l_player = p_stateMachine.player;
    ActionState l_state = l_player.actionController.state;
    
    // Acts only when free and not receiving. A player already in SetPick keeps its blocked
    // defender.
    if ((bool)l_state.isInteruptable && l_state != Receive.instance()) {
      if (l_state != SetPick.instance())
        l_player.actionTargetPlayer = null;
      
      chooseNewAction (p_stateMachine);
    }
  }
  
  public override void execute (PlayerStateMachine p_stateMachine, double p_alpha) {
    Pick _this = this;
    Player l_player = p_stateMachine.player;
    Player actionTarget = l_player.actionTargetPlayer;
    
    // During a called pick the blocked defender is looked up again whenever it is missing.
    if (actionTarget == null && l_player.team.pickPhase > 0) {
      actionTarget = _this.getOpponent (l_player);
      l_player.actionTargetPlayer = actionTarget;
    }
    
    // While moving, the pick spot is recomputed each tick so it follows the defender.
    if (actionTarget 
      && l_player.secondActionTargetPlayer 
      && l_player.actionController.state != SetPick.instance ()
      && (bool)l_player.actionController.state.isInteruptable
      && l_player.actionController.state != Receive.instance ()) {
      _this.updatePickPosition (l_player);
    }
    
    // On arriving within the bounding radius, the facing direction is stored before SetPick
    // starts, and the receiver is notified.
    if (actionTarget 
      && l_player.secondActionTargetPlayer 
      && l_player.actionController.state != SetPick.instance () 
      && l_player.atTarget (l_player.boundingRadius)
      && (bool)l_player.actionController.state.isInteruptable
      && l_player.actionController.state != Receive.instance ()
      && l_player.actionController.state != ReboundJostle.instance()) {
      Vector2D toDef = _this.getVectorToTarget (l_player, l_player.actionTargetPlayer);
      m_pickFacingAngle.copy (toDef);
      l_player.actionController.changeState (SetPick.instance ());
      _this.notifyPickReceiver (l_player);
    }
    
    // Once the target is gone or the pick is finished, targets are cleared and the screener heads
    // home.
    if (l_player.actionController.state == SetPick.instance ()
      && (actionTarget == null || _this.pickFinished (l_player))) {
      l_player.actionTargetPlayer = null;
      l_player.steeringTarget = l_player.homeLocation;
      l_player.actionController.changeState (ChangePosition.instance ());
    }
  }

  /// <summary>
  /// Computes two spots 3 units either side of the defender, both shifted 5 units toward the second
  /// player, and steers to the one nearer the opposing basket. Example: defender (0,0), second
  /// player (10,0) gives direction (1,0), perpendicular (0,3), and spots (5,3) and (5,-3). The
  /// chosen spot is the cache object itself.
  /// </summary>
  private void updatePickPosition (Player p_player) {
    Vector2D pos = p_player.cache;
    Vector2D dir = p_player.m_vector;
    Player target = p_player.actionTargetPlayer;
    Vector2D targPos = target.m_vector;
    pos.copy (target.position2D);
    
    dir.copy (p_player.secondActionTargetPlayer.position2D);
    dir.decrementBy (pos);
    dir.normalize ();
    targPos.copy (dir);
    targPos.scaleBy (5);
    double tempX = dir.x;
    // Rotates dir by 90 degrees: (x, y) becomes (-y, x).
    dir.x = -dir.y;
    dir.y = (float) tempX;
    dir.scaleBy (3);
    Vector2D pos2 = target.cache;
    pos2.copy (pos);
    pos2.decrementBy (dir);
    pos.incrementBy (dir);
    pos.incrementBy (targPos);
    pos2.incrementBy (targPos);
    Player ennemi = null;
    
    if (p_player.team.pickPhase > 0) {
      ennemi = p_player.team.pickPlayer;
    }
    else {
      ennemi = p_player;
    }
    if (pos.distanceSquaredTo (p_player.team.opposingBasket.location) <
      pos2.distanceSquaredTo (p_player.team.opposingBasket.location)) {
          p_player.steeringTarget = pos;
    }
    else {
          p_player.steeringTarget = pos2;
    }
  }

  private bool pickFinished (Player p_player) {
    Pick _this = this;
    Vector2D dTarget = _this.getVectorToTarget (p_player, p_player.actionTargetPlayer);
    // Both vectors are unit length, so acos of their dot product is the turn angle in radians. A
    // dot product just over 1 from rounding gives NaN, which fails the comparison and falls back
    // to the distance test.
    double ang = Mathf.Acos((float) m_pickFacingAngle.dotProduct (dTarget));
    double distToBlock = p_player.distanceToPlayer (p_player.actionTargetPlayer);
    bool _pick = p_player.team.pickPhase > 0;
    // 0.9424778 radians is about 54 degrees. The pick also ends when the defender is more than 7
    // units away.
    bool _angle = ang > 0.9424778f;
    bool _pickFinished;
    
    if (!_angle) {
      _angle = distToBlock > 7;    
    }
    
    _pickFinished = _angle;
    
    bool _phase = p_player.team.pickPhase == 0;
    
    _pickFinished = (_pick || _phase) && _pickFinished;
    return _pickFinished;
  } 

  public override void exit (PlayerStateMachine p_stateMachine) {
    // Clearing the second target makes the next entry choose a fresh one.
    p_stateMachine.player.secondActionTargetPlayer = null;
  }

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
    Pick _this = this;
    Player l_player = p_stateMachine.player;
    
    if (l_player.actionController.state != SetPick.instance ()) {
      // With no pick called and the screener far from goal (heuristic over 40), it just goes home.
      if (l_player.distanceToGoalHeuristic () > 40 && l_player.team.pickPhase == 0) {
        l_player.steeringTarget = l_player.homeLocation;
        l_player.actionController.changeState (ChangePosition.instance());
      }
      else {
        Player ennemi = _this.getOpponent (l_player);
        l_player.actionTargetPlayer = ennemi;

        // An existing second target is kept. It is only filled in when missing.
        if (l_player.secondActionTargetPlayer == null) {
          if (l_player.team.pickPhase == 0) {
            l_player.secondActionTargetPlayer = ennemi.defenseTarget;
          }
          else {
            l_player.secondActionTargetPlayer = l_player.team.pickPlayer;
          }
        }

        if (l_player.actionTargetPlayer == null && l_player.team.pickPhase > 0) {
          l_player.actionTargetPlayer = _this.getOpponent (l_player);
        }
          
        // Squared distance 9 means 3 units. Farther than that, the screener moves to a pick spot;
        // within 3, it sets the pick where it stands.
        if (l_player.distanceSquaredToPlayer (ennemi) > 9) {
          if (l_player.team.pickPhase != 0 && l_player.actionController.state == SetPick.instance ()) {
            Vector2D dToEnnemi;
            dToEnnemi = _this.getVectorToTarget (l_player, ennemi);
            m_pickFacingAngle.copy (dToEnnemi);
            l_player.actionController.changeState (SetPick.instance());
            _this.notifyPickReceiver (l_player);
          }
          else {
            _this.updatePickPosition (l_player);
            l_player.actionController.changeState (ChangePosition.instance());
          }
        }
        else {
          Vector2D dToEnnemi;
          dToEnnemi = _this.getVectorToTarget (l_player, ennemi);
          m_pickFacingAngle.copy (dToEnnemi);
          l_player.actionController.changeState (SetPick.instance());
          _this.notifyPickReceiver (l_player);
        }  
      }
    } else {
      // Already screening: the second target follows the blocked defender's current assignment.
      l_player.secondActionTargetPlayer = l_player.actionTargetPlayer.defenseTarget;
    }
  }

  private void notifyPickReceiver (Player p_player) {
    Player receiver = null;
    Team team;
    
    team = p_player.team;
    
    if (team.pickPhase == 0) {
      receiver = p_player.secondActionTargetPlayer;
    }
    else {
      receiver = team.pickPlayer;
    }

    // Only pickPhase 1 tells the receiver to take the pick.
    if (team.pickPhase == 1) {
      receiver.takePick ();
    }
  }

  private Player getOpponent (Player p_player) {
    return p_player.team.pickPhase > 0 
      ? p_player.team.closestDefender ( p_player.team.pickPlayer ) 
      : p_player.team.closestDefenderNotDefending(p_player);
  }

  /// <summary>
  /// The result is p_player.cache, so the next write to that cache overwrites it.
  /// </summary>
  private Vector2D getVectorToTarget (Player p_player, Player p_target) {
    Vector2D dToTarget;
    dToTarget = p_player.cache;
    dToTarget.copy(p_target.position2D);
    dToTarget.decrementBy(p_player.position2D);
    dToTarget.normalize ();
    return dToTarget;
  }

  public override bool handleMessage (GameMessage p_msg, PlayerStateMachine p_stateMachine) {
    bool _true = true;
    PlayerStateMachine controller = null;
    ActionStateMachine stateMachine = null;
    int pickPhase;
    bool wasHandled = _true;
    Player self = null;
    Team team = null;
    string p_stateName = null;
    self = p_stateMachine.player;
    stateMachine = self.actionController;
    wasHandled = stateMachine.handleMessage(p_msg);
    
    // A suggested state change is reported as unhandled and applied only when no pick is called,
    // the team is not on offense, or the screener has the ball. Otherwise the suggestion is
    // ignored and the screen continues.
    if (wasHandled == _true && p_msg.type == AnimationMessage.SUGGEST_STATE) {
      wasHandled = false;
      team = self.team;
      pickPhase = team.pickPhase;
      p_stateName = p_msg.extraInfo as string;
      
      if (pickPhase == 0 
        || !team.onOffense(true) 
        || self.hasBall()) {
        controller = self.controller;
        controller.changeState(p_stateName);
      }
    }
    return wasHandled;
  }
}
