/*
 * Turns an idle ball carrier toward the opposing basket. enter starts the dribble-idle animation,
 * each execute turns the player toward the basket and then reports finished, and exit switches off
 * arrive steering. Every message returns true, and the state reports itself as not interruptible.
 */
using Boo.Lang.Runtime;
using System;

[Serializable]
public class DribbleIdleToBasket : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static DribbleIdleToBasket()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    p_stateMachine.player.startAnimation(AnimationNames.DRIBBLE_IDLE, (PriorityQueue) null, true, true, true);
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
    Player player = p_stateMachine.player;
    // finished() is called on the same tick, so only one lookAt step weighted by p_alpha is
    // applied before the machine is told the action is done.
    player.lookAt(player.team.opposingBasket.location, p_alpha);
    p_stateMachine.finished();
  }

  public virtual void exit(ActionStateMachine p_stateMachine)
  {
    p_stateMachine.player.steering.arriveOff();
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    return true;
  }

  public static ActionState instance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleIdleToBasket.s_instance))
      DribbleIdleToBasket.s_instance = (ActionState) new DribbleIdleToBasket();
    return DribbleIdleToBasket.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) DribbleIdleToBasket.s_instance))
      return;
    DribbleIdleToBasket.s_instance = (ActionState) null;
  }

  public virtual object isInteruptable
  {
    get
    {
      // Reports false here, while DribbleIdle reports true.
      return RuntimeServices.UnboxBoolean((object) false);
    }
  }
}
