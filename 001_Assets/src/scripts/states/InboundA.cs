/*
 * Controls the inbounding player. On entry its home spot shifts 2 units away from the court's mid
 * x, and then the player collects the ball, carries it home, idles, and passes to the first court
 * player after waiting long enough. execute makes the first decision once the action is
 * interruptable and keeps the player looking at that first court player. m_alphaWaiting
 * accumulates alpha and restarts when waiting begins or while the player is still moving with the
 * ball.
 */
using UnityEngine;

[System.Serializable]
public class InboundA : PlayerStateBase {
  
  [System.NonSerialized]
  public static double DRIBBLE_IDLE_ALPHA;
  private bool m_firstAction;
  private bool m_waiting;
  private double m_alphaWaiting;

  public InboundA () {
    m_firstAction = true;
  }
  
  [System.NonSerialized]
  public static string name = "INBOUND_A_STATE";
   
  public override void enter (PlayerStateMachine p_stateMachine) {
     m_firstAction = true;
     m_waiting = false;
     m_alphaWaiting = 0;
     adjustHome (p_stateMachine);
  }

  private void adjustHome (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;
    
    // Example: home x 10 on the low side of the midline becomes 8. The change is written into
    // homeLocation itself, so each entry shifts it again.
    if (player.homeLocation.x < Court.COURT_WIDTH * 0.5f) {
      player.homeLocation.x -= 2; 
    }
    else {
      player.homeLocation.x += 2;
    }
  }

  public override void execute (PlayerStateMachine p_stateMachine, double p_alpha) {
    Player player = p_stateMachine.player;
    m_alphaWaiting += p_alpha;
    
    // Only the first decision comes from execute. It waits until the current action can be
    // interrupted.
    if (m_firstAction && (bool)player.actionController.state.isInteruptable) {
      chooseNewAction (p_stateMachine);
      m_firstAction = false;
    }
    Vector2D target = player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
    target.copy (((Player) player.team.courtPlayers[0]).position2D);
  }

  public override void exit (PlayerStateMachine p_stateMachine) {}

  public override string rulesFileName () {
    return string.Empty;
  }

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;
    
    if (player.hasBall ()) {
      player.steeringTarget = player.homeLocation;
      
      if (player.atTarget()) {
        // m_waiting makes the switch to IdleAction and the timer reset happen only once on
        // arrival.
        if (!m_waiting) {
          m_waiting = true;
          m_alphaWaiting = 0;
          player.actionController.changeState(IdleAction.instance());
        }
        
        Player open = player.team.courtPlayers[0];
        // team.receiver is set before Pass starts, and the pass waits until the target is free and
        // the wait exceeds DRIBBLE_IDLE_ALPHA.
        if ((bool)open.actionController.state.isInteruptable && m_alphaWaiting > DRIBBLE_IDLE_ALPHA) {
          player.team.receiver = open;
          player.actionController.changeState(Pass.instance());
        }
      } 
      else {
        player.actionController.changeState(ChangePositionWithBall.instance());
        m_alphaWaiting = 0;
      }
    }
    else {
      player.actionController.changeState(CollectBall.instance());
    }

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
