/*
 * Holds a ball carrier in place with the dribble-idle animation and reports arrival to the team on
 * every tick until the match time bar is full, then signals that the action is finished. A
 * DRIVE_STATE message switches the player into DriveAction. A single shared instance is created
 * lazily by instance() and dropped by releaseInstance().
 */
using Boo.Lang.Runtime;
using System;

[Serializable]
public class DribbleIdle : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static DribbleIdle()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    p_stateMachine.player.startAnimation(AnimationNames.DRIBBLE_IDLE, (PriorityQueue) null, true, true, true);
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    Player player = p_stateMachine.player;
    player.team.playerArrived(player.position);
    // The player stays idle while the time bar is below 100%, and finished() is only signalled
    // once it is full.
    if ((double) player.match.timeBar.fillPercent() < 1.0)
      return;
    p_stateMachine.finished();
  }

  public virtual void exit(ActionStateMachine p_stateMachine)
  {
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    // Only DRIVE_STATE is acted on, and handling it returns false; every other message type
    // returns true.
    if (p_msg.type != AnimationMessage.DRIVE_STATE)
      return true;
    p_stateMachine.changeState((ActionState) DriveAction.instance());
    return false;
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
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleIdle.s_instance))
      DribbleIdle.s_instance = (ActionState) new DribbleIdle();
    return DribbleIdle.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleIdle.s_instance))
      return;
    DribbleIdle.s_instance = (ActionState) null;
  }
}
