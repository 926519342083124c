using UnityEngine;

// This is an interface class

public interface BallState
{
	/// <summary>
	/// Ball states get only the lifecycle calls; they handle no messages.
	/// </summary>
	void enter (BallStateMachine p_stateMachine);
	
	void execute (BallStateMachine p_stateMachine, double p_alpha);
	
	void exit (BallStateMachine p_stateMachine);
	
}
