/// <summary>
/// Default player state for the state machine: its enter, execute and exit do nothing, incoming
/// messages are passed on to the player's action controller, and choosing a new action is left to
/// the player.
/// </summary>
[System.Serializable]
public class PlayerStateBase : PlayerState
{
	[System.NonSerialized]
	public static string name = "DEFAULT_STATE_NAME";


	public virtual void enter(PlayerStateMachine p_stateMachine)
	{
		
	}

	public virtual void execute(PlayerStateMachine p_stateMachine, double p_alpha)
	{
		
	}

	public virtual void exit(PlayerStateMachine p_stateMachine)
	{
		
	}

	/// <summary>
	/// Subclasses that don't override this use the "idle" rules file.
	/// </summary>
	public virtual string rulesFileName()
	{
		return "idle";
	}

	/// <summary>
	/// Returns true whatever the action controller does with the message.
	/// </summary>
	public virtual bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine)
	{
		bool bReturn = true;
		bool bFromChildRet = true;


		/* NOTE: Pass message to lower-priority/flexible PlayerActionController */
		bFromChildRet = p_stateMachine.player.actionController.handleMessage(p_msg);


		return bReturn;
	}

	public virtual void chooseNewAction(PlayerStateMachine p_stateMachine)
	{
		p_stateMachine.player.chooseNewAction();
	}
}
