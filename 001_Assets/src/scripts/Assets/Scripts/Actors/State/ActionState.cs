/*
 * Hooks an ActionStateMachine calls on one action state: enter, execute with a double alpha, exit,
 * and message handling.
 */
using UnityEngine;

public interface ActionState {
	
	void enter(ActionStateMachine p_stateMachine);
	
	void execute(ActionStateMachine p_stateMachine, double p_alpha);
	
	void exit(ActionStateMachine p_stateMachine);
	
	bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine);

    object isInteruptable
    {
        get;
    }
}
