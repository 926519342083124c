/*
 * Chooses a dunk variant from the player's skills: a spin dunk first, then a one-hand tomahawk,
 * and otherwise a tomahawk. It marks the player as dunking and shooting, and exit clears both
 * flags. Every message returns true, and execute does nothing.
 */
using Boo.Lang.Runtime;
using System;

[Serializable]
public class Dunk : ActionState
{
  [NonSerialized]
  private static ActionState s_instance;

  static Dunk()
  {
  }

  public virtual void enter(ActionStateMachine p_stateMachine)
  {
    Player player = p_stateMachine.player;
    if (player.skills.canSpinDunk(player))
      p_stateMachine.changeState((ActionState) SpinDunk.instance());
    else if (player.skills.canTomahawkDunk(player))
      p_stateMachine.changeState((ActionState) TomahawkOneHand.instance());
    else
      p_stateMachine.changeState((ActionState) Tomahawk.instance());
    // The dunking and shooting flags are set after changeState returns, and only this state's exit
    // clears them.
    player.setIsDunking(true);
    player.setIsShooting(true);
  }

  public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha)
  {
  }

  public virtual void exit(ActionStateMachine p_stateMachine)
  {
    p_stateMachine.player.setIsDunking(false);
    p_stateMachine.player.setIsShooting(false);
  }

  public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine)
  {
    return true;
  }

  public static ActionState instance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) Dunk.s_instance))
      Dunk.s_instance = (ActionState) new Dunk();
    return Dunk.s_instance;
  }

  public static void releaseInstance()
  {
    if (RuntimeServices.EqualityOperator((object) null, (object) Dunk.s_instance))
      return;
    Dunk.s_instance = (ActionState) null;
  }

  public virtual object isInteruptable
  {
    get
    {
      // Reports false, the same as DribbleIdleToBasket.
      return RuntimeServices.UnboxBoolean((object) false);
    }
  }
}
