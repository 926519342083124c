/*
 * The team's tip-off state. It turns play mirroring off and enters the "Tipoff" play. It has no
 * per-tick or exit work and never changes state itself. Like the other states, it is a shared lazy
 * singleton.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class TipOff : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public TipOff()
	{
	}

	static TipOff()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		// Mirroring is turned off before the play is entered, so the tip-off play is not mirrored.
		p_stateMachine.team.phaseController.setMirror(false);
		p_stateMachine.team.playController.enter("Tipoff");
	}

	public virtual void  execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
	}

	public virtual void  exit(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new TipOff();
		}
		return s_instance;
	}

	public static void releaseInstance()
	{
		if (!(null == s_instance))
		{
			s_instance = null;
		}
	}
	
	public virtual void  choosePlay(TeamStateMachine p_stateMachine)
	{
	}
}
