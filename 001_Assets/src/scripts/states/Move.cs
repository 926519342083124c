/*
 * Moves an offensive player without the ball to its home spot, or toward the net when it should
 * take a pick or give-and-go. The pace (walk, jog or run) comes from aggressiveness. execute makes
 * one first decision when the player is free, or when benched and not dunking. During a running
 * match it then upgrades slower position changes to a full ChangePosition once the ball nears the
 * basket or the player falls behind the ball. While the ball is loose or the team is rebounding,
 * the player only watches the ball.
 */
using UnityEngine;

[System.Serializable]
public class Move : PlayerStateBase {
  private bool m_firstAction;

  public Move () { m_firstAction = true; }

  [System.NonSerialized]
  public static string name = "MOVE_STATE";
   
  public override string rulesFileName () {
    return "move";
  }

  public override void enter (PlayerStateMachine p_stateMachine) {
    m_firstAction = true;
  }

  public override void execute (PlayerStateMachine p_stateMachine, double p_alpha) {
    Move _this = this;
    Player player = p_stateMachine.player;
    Ball ball = player.match.ball;
    
    // && binds tighter than ||, so either the whole free-player group or the
    // benched-and-not-dunking group triggers the first decision.
    if (m_firstAction 
      && player.actionController.state != Receive.instance () 
      && (bool)player.actionController.state.isInteruptable 
      && !_this.isKickoutPlayer (player) && notLooseBall (player, ball)
      || (player.isBenched () && !player.isDunking () && m_firstAction) ) {
        
      // A ball holder leaves m_firstAction set, so the check is retried on later ticks.
      if (!player.hasBall ()) {
        chooseNewAction (p_stateMachine);
        m_firstAction = false;
      }
    }
    
    if (player.match.isRunning () 
      && !player.isBenched () 
      && !(player.actionController.state == ChangePosition.instance ()) 
      && player.isInChangingPositionState ()) {
      double distanceBasket = ball.distanceHeurToHoop (player.team.opposingBasket);
      
      // Upgrade to full pace when the player is farther from goal than the ball, or the ball is
      // within half a court width of the basket.
      if (player.distanceToGoalHeuristic () > distanceBasket 
        || distanceBasket < Court.COURT_WIDTH * 0.5f) {
        if (notLooseBall (player, ball)) {
          player.actionController.changeState (ChangePosition.instance());
        }
      }
    }
  }

  private bool isKickoutPlayer (Player p_player) {
    Player ballOwner;
    ballOwner = p_player.match.ball.owner;
    
    // True when the ball owner waits for a kickout and this player is the team's chosen receiver.
    // That player is left alone by the first decision.
    return (ballOwner != null 
      && ballOwner.waitForKickout 
      && ballOwner.team.receiver == p_player);
  }

  public virtual bool notLooseBall (Player p_player, Ball p_ball) {
    return !p_player.team.isRebounding () && !p_ball.isLoose ();
  }

  public override void exit (PlayerStateMachine p_stateMachine) {}

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
    Player l_player = p_stateMachine.player;
    
    if (notLooseBall (l_player, l_player.match.ball)) {
      Vector2D m_target = l_player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D; 
      if (l_player.shouldTakePick || l_player.shouldGiveAndGo) {
        l_player.approachNet ();
        m_target.copy (l_player.match.ball.location);
      }
      else {
        l_player.steeringTarget = l_player.homeLocation;
        m_target.copy (p_stateMachine.player.match.ball.location);
      }
      
      if (l_player.atTarget()) {
        // Already at target: idle instead of starting a move.
        l_player.changeToIdle();
      } else if (!l_player.isInChangingPositionState()) {
  
        // Example: aggressiveness 2 gives walk below 0.1, jog from 0.1 to 0.25, and run above
        // that. At 0 the division yields infinity, so walking is always chosen.
        double attMult = l_player.attributes.getAttribute (PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS);
        double chance = 0.2f / attMult;
        double chance2 = 0.5f / attMult;
        double randNum = Random.value;
        if (randNum < chance) {
          l_player.actionController.changeState (ChangePositionWalk.instance()); 
        }
        else if (randNum < chance2) {
          l_player.actionController.changeState (ChangePositionJog.instance());
        }
        else if (randNum != 0) {
          l_player.actionController.changeState (ChangePosition.instance());
        }
      }
    } else {
      // Ball loose or team rebounding: no movement, just keep watching the ball.
      Vector2D m_target = l_player.getProperty(PlayerProperties.LOOK_AT_TARGET) as Vector2D;
      m_target.copy (p_stateMachine.player.match.ball.location);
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
