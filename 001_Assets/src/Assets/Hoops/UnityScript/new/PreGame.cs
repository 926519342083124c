/*
 * The team's pre-game state. It only acts in enter, which lines court players up at y 40 from x 27
 * in steps of 10. The player landing on x 47 is sent to the race and the others change position.
 * The instance is a shared lazy singleton.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class PreGame : TeamState
{
	[NonSerialized()]
	static TeamState s_instance;

	public PreGame()
	{
	}

	static PreGame()
	{
	}

	public virtual void  enter(TeamStateMachine p_stateMachine)
	{
		Vector2D v_location;
		// With five players, the homes are x 27, 37, 47, 57 and 67. Only the third in list order
		// meets the x == 47 test.
		v_location = new Vector2D(27, 40);
		foreach (Player v_player in p_stateMachine.team.courtPlayers)
		{
			v_player.homeLocation = v_location;
			if (v_location.x == 47)
			{
				v_player.changeToRace();
			}
			else
			{
				v_player.changePosition();
			}
			v_location.x = v_location.x + 10;
		}
	}

	public virtual void execute(TeamStateMachine p_stateMachine, double p_alpha)
	{
	}

	public virtual void exit(TeamStateMachine p_stateMachine)
	{
	}

	public static TeamState instance()
	{
		if (null == s_instance)
		{
			s_instance = new PreGame();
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
