/*
 * State hooks for a TeamStateMachine: enter, execute with alpha, exit, and choosePlay.
 */
using UnityEngine;

public interface TeamState
{
	void enter(TeamStateMachine p_stateMachine);
	
	void execute(TeamStateMachine p_stateMachine, double p_alpha);
	
	void exit(TeamStateMachine p_stateMachine);
	
	void choosePlay(TeamStateMachine p_stateMachine);
}
