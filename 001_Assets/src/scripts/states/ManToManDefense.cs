/*
 * Drives a man-to-man defender. It steers toward a guard spot beside its assigned opponent, or
 * toward home when that opponent's team is not on offense, and chooses among ManToMan,
 * ManToManIdle and position-change actions. enter sets the first-decision flag and the steering,
 * then decides if the player is free. Each execute may ask the team to rotate and then refreshes
 * steering and action switches. The first decision weighs training, throw-ins and transition,
 * while later ones only compare team aggressiveness with 4.
 */
using UnityEngine;

[System.Serializable]
public class ManToManDefense : PlayerStateBase {
  private bool m_firstAction;

  public ManToManDefense () { }

  [System.NonSerialized]
  public static string name = "MAN_TO_MAN_DEFENSE";
   
  public override string rulesFileName () {
    return "manToManDefense";
  }

  public override void enter (PlayerStateMachine p_stateMachine) {
    m_firstAction = true;
    steerToHome (p_stateMachine);
    Player player = p_stateMachine.player;
    ActionState animState = player.actionController.state;
    
    // No new decision is made while the defender is a pass target, stealing or intercepting, so
    // those actions run on.
    if ((bool)animState.isInteruptable && !player.isPassTarget() 
      && !player.isStealing() && !player.isIntercepting()) {
      chooseNewAction (p_stateMachine);
    }
  }

  public override void execute (PlayerStateMachine p_stateMachine, double p_alpha) {
    Player player = p_stateMachine.player;
    updateRotation (player);
    updateSteering (p_stateMachine);
  }

  private void updateSteering (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;
    
    // While repositioning, steering is refreshed every tick, and the player switches to guarding
    // as soon as it is within defense range.
    if (player.isInChangingPositionState ()) {
      steerToHome(p_stateMachine);
      if (player.inDefenseRange ()) {
        player.actionController.changeState(ManToMan.instance());
      }
    }
    else {
      // A waiting defender that is neither at its spot nor in range runs backwards toward the
      // spot, keeping its eyes on the play.
      if (player.isWaitingForTarget ()) {
        steerToHome (p_stateMachine);
        if (!player.atTarget () && !player.inDefenseRange ()) {
          player.actionController.changeState (ChangePositionRunBackwards.instance());
        }
      }
     
      // A full decision is made again only when the defender is settled at home (within its
      // bounding radius), its man has the ball in range, and it isn't stealing or intercepting.
      // Resetting m_firstAction sends that decision through the complete branch tree.
      if (player.atTarget (player.boundingRadius) 
        && player.steeringTarget.equals(player.homeLocation)
        && player.defenseTarget
        && player.defenseTarget.hasBall ()
        && player.inDefenseRange ()
        && !player.isIntercepting ()
        && !player.isStealing ()) {
          m_firstAction = true;
          chooseNewAction (p_stateMachine);
      }
    }
  }

  private void updateRotation (Player p_player) {
    // Rotation is requested when the guarded carrier has beaten this defender, either by making it
    // fall or by getting it behind, while the opponents are on offense.
    if (p_player.defenseTarget && p_player.defenseTarget.hasBall () &&
      (p_player.isFalling () || p_player.isBehindBallCarrier()) &&
      p_player.team.opposingTeam.onOffense(true)) {
      p_player.team.rotateDefense (p_player);
    }
  }

  private void steerToHome (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;
    Vector2D lookAt = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
    lookAt.copy (player.match.ball.location);
    if (player.defenseTarget && player.defenseTarget.team.onOffense ()) {
      adjustedSteeringPosition (player);
    }
    else {
     Vector2D h = player.homeLocation;
     player.steeringDirect = h;
    }
  }

  /// <summary>
  /// Guard spot: x comes from the opponent's home x and y from the opponent's current y, offset by
  /// two bounding radii. Example: home x 30, y 12, radius 1, home team gives (28, 12). The point is
  /// written into p_player.cache, and that same object becomes steeringDirect.
  /// </summary>
  private void adjustedSteeringPosition (Player p_player) {
    Vector2D t;
    Vector2D adjusted;
    Vector2D h;
    Player defenseTarget;
    Team team;
    
    t = p_player.cache;
    defenseTarget = p_player.defenseTarget;
    adjusted = defenseTarget.position2D;
    h = defenseTarget.homeLocation;
    team = p_player.team;
    
    t.x = h.x;
    t.y = adjusted.y;
    
    if (team.isHomeTeam ()) {
      t.x = (float) (t.x - p_player.boundingRadius * 2);
    }
    else {
      t.x = (float) (t.x + p_player.boundingRadius * 2);
    }
    p_player.steeringDirect = t;
  }

  public override void exit (PlayerStateMachine p_stateMachine) {}

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;
    ActionStateMachine stateMachine = player.actionController;
    
    if (m_firstAction) {
      Team t = player.team;
      Team o = t.opposingTeam;
      Match m = player.match;
      Ball b = m.ball;
      Basket goal = o.opposingBasket;
      Player carrier = b.owner;
      
      // In training the defender just walks home and idles once within 1 unit.
      if (m.isTraining ()) {
        player.steeringTarget = player.homeLocation;
        if (player.atTarget (1)) {
          stateMachine.changeState (ManToManIdle.instance ());
        }
        else {
          stateMachine.changeState (ChangePosition.instance ());
        }
      }
      else if (m.instantThrowin && 
        b.distanceHeurToHoop(goal) < Court.COURT_WIDTH * 0.5f) {
        stateMachine.changeState(ManToManIdle.instance ());
      }
      else if (!player.isUpCourt () || m.ball.isWaiting()) {
        if (carrier && player.distanceToGoalHeuristic (goal) > o.courtPlayers [PlayerPositions.POINT_GUARD].distanceToGoalHeuristic()) {
          stateMachine.changeState (ChangePosition.instance ());
        } else {
          stateMachine.changeState (ChangePositionRunBackwards.instance ());
        }
      } else {
        // Team aggressiveness below 4 picks the passive ManToManIdle. 4 or more picks active
        // ManToMan.
        if (player.team.playController.aggressiveness < 4) {
          stateMachine.changeState (ManToManIdle.instance ());
        } else {
          stateMachine.changeState (ManToMan.instance ());
        }
      }
    }
    else {
      if (player.team.playController.aggressiveness < 4) {
        stateMachine.changeState (ManToManIdle.instance ());
      }
      else {
        stateMachine.changeState (ManToMan.instance ());
      }
    }
    // Cleared after any decision, so later calls take the short aggressiveness-only branch.
    m_firstAction = false;
  }

  public override bool handleMessage (GameMessage p_msg, PlayerStateMachine p_stateMachine) {
    bool _true = true;
    bool wasHandled = _true;
    wasHandled = p_stateMachine.player.actionController.handleMessage(p_msg);
    
    if (wasHandled == _true) {
      
    }
    return wasHandled;
  }
}
