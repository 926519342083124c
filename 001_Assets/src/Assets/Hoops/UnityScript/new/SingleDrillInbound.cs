/*
 * The drill inbound state. It enters the "Drill-Inbound" play and has the first court player flush
 * defenders and start the inbound. It then waits until a player of this team owns the ball before
 * moving to SingleDrillToCircle.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class SingleDrillInbound : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public SingleDrillInbound()
	{
	}
	static SingleDrillInbound()
	{
	}

	public virtual void enter(TeamStateMachine p_stateMachine)
	{
		// The play is entered before the player starts the inbound, so the inbound runs under the
		// "Drill-Inbound" play.
		choosePlay(p_stateMachine);
		Team v_team = p_stateMachine.team;
		Player v_courtPlayer = v_team.courtPlayers[0];
		v_courtPlayer.flushDefenders();
		v_courtPlayer.singleTrainingInbound();
		v_team.match.clearActionBoosts();
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
		Team v_team;
		v_team = p_stateMachine.team;
		if (v_team.match.ball.isOwned())
		{
			Player v_owner;
			v_owner = v_team.match.ball.owner;
			// The bool cast is Unity's null-or-destroyed test on the owner, made before its team
			// is read. The owner must also belong to this team.
			if ((bool)((UnityEngine.Object)v_owner) && (UnityEngine.Object)v_owner.team == (UnityEngine.Object)v_team)
			{
				p_stateMachine.changeState(SingleDrillToCircle.instance());
			}
		}
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new SingleDrillInbound();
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
	
	public virtual void choosePlay(TeamStateMachine p_stateMachine)
	{
		p_stateMachine.team.playController.enter("Drill-Inbound");
	}
}
