/*
 * Moves an offensive player who lacks the ball toward open spots. Each decision follows the drive
 * lane, starts a two-leg juke, makes a plain repositioning move, or idles to assess. enter resets
 * the counters and decides at once unless the player is receiving or can't be interrupted. execute
 * runs the assessment timer and decides again when the timer expires or when a position change
 * overlaps an idler. m_inJuke carries a juke across two decisions, and m_moves against m_maxMoves
 * limits plain moves before an assessment pause.
 */
using UnityEngine;

[System.Serializable]
public class GetOpen : PlayerStateBase {
  /// <summary>
  /// Set when a juke's first leg starts. The next chooseNewAction sends the player to
  /// m_jukeFinalDestination and clears it.
  /// </summary>
  private bool m_inJuke = false;
  /// <summary>
  /// Allocated once and refilled with copy. The juke branch hands this same instance to
  /// steeringTarget.
  /// </summary>
  private Vector2D m_jukeFinalDestination;
  private bool m_assessing;
  private double m_assessTime;
  /// <summary>
  /// Plain moves made since the last assessment. Once it reaches m_maxMoves, the next decision
  /// idles and assesses instead.
  /// </summary>
  private int m_moves;
  private int m_maxMoves;

  public GetOpen () { 
    m_jukeFinalDestination = new Vector2D ();
  }

  [System.NonSerialized]
  public static string name = "GET_OPEN_STATE";
   
  public override string rulesFileName () {
    return "getOpen";
  }

  public override void enter (PlayerStateMachine p_stateMachine) {
    m_inJuke = false;
    m_moves = 0;
    m_assessing = false;
    m_assessTime = 0;
    assignMaxMoves();
    
    ActionState state = p_stateMachine.player.actionController.state;
    if ( state != Receive.instance () 
      && (bool)state.isInteruptable )
      chooseNewAction (p_stateMachine);
  }

  private void assignMaxMoves () {
    // Unity's Random.value is inclusive of 1, so this is normally 1 or 2 (for example 0.73 * 2 =
    // 1.46, floored to 1, plus 1 gives 2), and 3 only when exactly 1.0 is drawn.
    m_maxMoves = Mathf.FloorToInt (Random.value * 2) + 1;

  }

  public override void execute (PlayerStateMachine p_stateMachine, double p_alpha) {
    Player player = p_stateMachine.player;
    
    // The assessment clock runs only while the player is not shooting, and the player keeps
    // looking at the ball meanwhile.
    if (m_assessing && !player.isShooting()) {
      m_assessTime += p_alpha;
      Vector2D target = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
      target.copy (p_stateMachine.player.match.ball.location);
      
      // Assessment ends only after more than 20 accumulated alpha and when the player is free: not
      // receiving, team not rebounding, and the action interruptable. Otherwise the timer keeps
      // growing and the check repeats each tick.
      if (m_assessTime > 20 
        && player.actionController.state != Receive.instance ()
        && player.team.controller.state != Rebound.instance ()
        && (bool)player.actionController.state.isInteruptable) {
          assignMaxMoves ();
          m_moves = 0;
          // Must be cleared before chooseNewAction, which returns at once while assessing.
          m_assessing = false;
          chooseNewAction (p_stateMachine);
      }
    }

    // Rerouting around an idler gives one move back (never below zero), so the detour doesn't use
    // up the move budget.
    if (player.actionController.state == ChangePosition.instance () && player.overlapWithIdler) {
      if (m_moves > 0)
        m_moves--;
      chooseNewAction (p_stateMachine);
    }
  }

  public override void exit (PlayerStateMachine p_stateMachine) {}

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
    if (m_assessing)
      return;
      
    if (isReceiving(p_stateMachine))
      return;

    Player player = p_stateMachine.player;
    CommonLogic.driveCoverage (player);
    
    bool movedToOpenPosition = false;
    bool driveOpen = false;
    // The flag is stored as a string. bool.Parse accepts only "true" or "false" (any case) and
    // throws otherwise.
    if (player.getProperty(PlayerProperties.DRIVE_OPEN) != null) 
      driveOpen = bool.Parse (player.getProperty(PlayerProperties.DRIVE_OPEN) as string);
      
    if (m_inJuke) {
      player.steeringTarget = m_jukeFinalDestination;
      player.actionController.changeState(ChangePosition.instance());
      m_inJuke = false;
    } else {
      if (driveOpen) {
        // Example: aggressiveness 3 gives 0.6, so the drive happens about 40% of the time. At 5 or
        // more, Random.value can't exceed the chance and the player never drives.
        double driveChance = 0.2f * player.attributes.getAttribute(PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
        
        if (Random.value > driveChance) {
          Vector2D t = player.getProperty(PlayerProperties.DRIVE_INTERSECTION) as Vector2D;
          player.steeringTarget = t;
          player.actionController.changeState(ChangePosition.instance());
          movedToOpenPosition = true;
        }
      }
      if (!movedToOpenPosition) {
        if (player.canJuke()) {
          Vector2D target = CommonLogic.targetOpenPosition (player, true);
          player.actionController.changeState(ChangePosition.instance());
          m_jukeFinalDestination.copy(target);
          m_inJuke = true;
        }
        else if (m_moves < m_maxMoves) {
          m_moves++;
          Vector2D target = CommonLogic.targetOpenPosition (player);
          player.actionController.changeState(ChangePosition.instance());
          
        }
        else {
          // With the move budget spent, the player stops to idle and assess until execute ends the
          // pause.
          assessSituation (player);
        }
      }
    }
  }

  /// <summary>
  /// True only when this player is the team's receiver and a pass is under way: the owner is
  /// passing, the ball is passing, or the player is already receiving.
  /// </summary>
  private bool isReceiving (PlayerStateMachine p_stateMachine) {
    Team t;
    Ball ball;
    Player player;
    player = p_stateMachine.player;
    t = player.team;
    ball = t.match.ball;
    Player o = ball.owner;
    
    bool isReceiver, ballPasser, ballPassing, isReceiving;
    isReceiver = (t.receiver == player);
    ballPasser = (o != null && o.isPassing());
    ballPassing = ball.passing();
    isReceiving = player.isReceiving();
    return isReceiver && (ballPasser || ballPassing || isReceiving);
  }

  private void assessSituation (Player l_player) {
    l_player.actionController.changeState(IdleAction.instance());
    m_assessing = true;
    m_assessTime = 0;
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
