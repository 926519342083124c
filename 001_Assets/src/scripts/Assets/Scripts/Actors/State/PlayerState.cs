/*
 * Same enter, execute, exit and message hooks for a PlayerStateMachine, plus chooseNewAction and a
 * rules file name per state.
 */
using UnityEngine;

public interface PlayerState
{
	
	void enter(PlayerStateMachine p_stateMachine);
	
	void execute(PlayerStateMachine p_stateMachine, double p_alpha);
	
	void exit(PlayerStateMachine p_stateMachine);
	
	bool handleMessage(GameMessage p_msg, PlayerStateMachine p_stateMachine);
	
	void chooseNewAction(PlayerStateMachine p_stateMachine);
	
	string rulesFileName();
}
