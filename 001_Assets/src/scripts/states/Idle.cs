/*
 * Player state that does nothing. Its lifecycle methods are empty, and handleMessage reports every
 * message as handled without forwarding it to the action controller.
 */
using UnityEngine;

[System.Serializable]
public sealed class Idle : PlayerStateBase {
  private double m_alpha;

  public Idle () {}

  [System.NonSerialized]
  public static string name = "IDLE_STATE";

  public override sealed void enter (PlayerStateMachine p_stateMachine) {
  }

  public override sealed void execute (PlayerStateMachine p_stateMachine, double p_alpha) {
  }

  public override sealed void exit (PlayerStateMachine p_stateMachine) {}

  public override void chooseNewAction (PlayerStateMachine p_stateMachine) {
  }
  
  public override sealed bool handleMessage (GameMessage p_msg, PlayerStateMachine p_stateMachine) {
    return true;
  }

  public override string rulesFileName() {
    return "idle";
  }
}
