/*
 * Sends a player to the huddle. It steers to home location at jog pace and, once within 0.5 units,
 * idles facing the team's huddle position. enter acts only when the current action is
 * interruptable: an idle player just turns toward the huddle, and others get a decision.
 */
using UnityEngine;

[System.Serializable]
public class Huddle : PlayerStateBase {

  public Huddle () {}

  [System.NonSerialized]
  public static string name = "HUDDLE_STATE";

  public override sealed void enter (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;

    if ((bool)player.actionController.state.isInteruptable) {
      ActionState state = player.actionController.state;
      if (state == IdleAction.instance()) {
        Vector2D target = player.getProperty (PlayerProperties.LOOK_AT_TARGET) as Vector2D;
        target.copy(player.team.huddlePosition);
      }
      else {
        chooseNewAction ( p_stateMachine );
      }
    }
  }

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
    Player player = p_stateMachine.player;

    player.steeringTarget = player.homeLocation;

    // 0.5 units is the arrival tolerance. A player already idle at the spot is left unchanged.
    if (!player.atTarget (0.5f))
      player.actionController.changeState (ChangePositionJog.instance() );
    else if ( player.actionController.state != IdleAction.instance () ) {
      Vector2D target = player.getProperty (PlayerProperties.LOOK_AT_TARGET) as Vector2D;
      target.copy (player.team.huddlePosition);
      player.actionController.changeState (IdleAction.instance () );
    }
  }
  
  public override string rulesFileName() {
    return "idle";
  }
}
