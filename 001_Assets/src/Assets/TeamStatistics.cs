/*
 * Tallies one team's shooting, scoring and defensive events during a game, and each record method
 * passes the same event on to the acting player's own statistics. Field goals, threes and dunks
 * also keep streak counters that grow on a success and drop to zero on a miss. A field goal taken
 * from a spot worth three is recorded a second time as a three-pointer. Points change only through
 * recordPoints or the points and score setters, which share one counter, and construct and reset
 * zero the tallies.
 */
using UnityEngine;
using System;
[System.Serializable]
public class TeamStatistics : ScriptableObject
{
	private int m_attemptedFieldGoals;

	private int m_fieldGoals;

	private int m_attemptedFreeThrows;

	private int m_freeThrows;

	private int m_points;

	private int m_blocks;

	private int m_steals;

	private int m_assists;

	private int m_rebounds;

	private int m_defensiveRebounds;

	private int m_offensiveRebounds;

	private int m_attemptedThreePointers;

	private int m_threePointers;

	private int m_turnovers;

	private int m_attemptedDunks;

	private int m_dunks;

	private int m_tipoffsWon;

	/// <summary>
	/// Streak counters: each counts an unbroken run of one outcome and goes back to zero when the
	/// opposite outcome is recorded.
	/// </summary>
	private int m_consecutiveThrees;

	private int m_consecutiveMisses;

	private int m_consecutiveGoals;

	private int m_consecutiveDunks;

	public virtual int successfulDunks
	{
		get
		{
			return m_dunks;
		}
	}

	public virtual int successfulFieldGoals
	{
		get
		{
			return m_fieldGoals;
		}
	}

	public virtual int successfulThreePointers
	{
		get
		{
			return m_threePointers;
		}
	}

	public virtual int successfulFreeThrows
	{
		get
		{
			return m_freeThrows;
		}
	}

	public virtual int attemptedDunks
	{
		get
		{
			return m_attemptedDunks;
		}
	}

	public virtual int attemptedFieldGoals
	{
		get
		{
			return m_attemptedFieldGoals;
		}
	}

	public virtual int attemptedThreePointers
	{
		get
		{
			return m_attemptedThreePointers;
		}
	}

	public virtual int attemptedFreeThrows
	{
		get
		{
			return m_attemptedFreeThrows;
		}
	}

	public virtual int points
	{
		get
		{
			return m_points;
		}
		set
		{
			m_points = value;
		}
	}

	public virtual int blocks
	{
		get
		{
			return m_blocks;
		}
	}

	public virtual int offensiveRebounds
	{
		get
		{
			return m_offensiveRebounds;
		}
	}

	public virtual int defensiveRebounds
	{
		get
		{
			return m_defensiveRebounds;
		}
	}

	public virtual int turnovers
	{
		get
		{
			return m_turnovers;
		}
	}

	public virtual int steals
	{
		get
		{
			return m_steals;
		}
	}

	public virtual int assists
	{
		get
		{
			return m_assists;
		}
	}

	public virtual int tipoffs
	{
		get
		{
			return m_tipoffsWon;
		}
	}

	/// <summary>
	/// Zeroes the same counters as reset, so a newly created object starts every tally and streak
	/// at zero.
	/// </summary>
	public virtual void construct()
	{
		m_attemptedFieldGoals = 0;
		m_fieldGoals = 0;
		m_attemptedFreeThrows = 0;
		m_freeThrows = 0;
		m_points = 0;
		m_blocks = 0;
		m_steals = 0;
		m_assists = 0;
		m_defensiveRebounds = 0;
		m_offensiveRebounds = 0;
		m_attemptedThreePointers = 0;
		m_threePointers = 0;
		m_turnovers = 0;
		m_attemptedDunks = 0;
		m_dunks = 0;
		m_consecutiveThrees = 0;
		m_consecutiveMisses = 0;
		m_consecutiveGoals = 0;
		m_consecutiveDunks = 0;
	}

	/// <summary>
	/// Example: a goal, then a goal, then a miss takes m_consecutiveGoals to 2 and then 0, and
	/// leaves m_consecutiveMisses at 1. The player's shoot location is set before its position is
	/// scored. A spot worth 3 adds a matching three-point attempt, so a made three counts in both
	/// field goals and threes. No points are added here.
	/// </summary>
	public virtual void recordFieldGoal(Player p_player, bool p_success)
	{
		m_attemptedFieldGoals++;
		if(p_success)
		{
			m_fieldGoals++;
			m_consecutiveMisses = 0;
			m_consecutiveGoals++;
		}
		else
		{
			m_consecutiveGoals = 0;
			m_consecutiveMisses++;
		}
		p_player.setShootLocation();
		p_player.statistics.recordFieldGoal(p_success);
		int score = GameSettings.instance().scoreForLocation(p_player.position2D, p_player.team.isHomeTeam());
		if(score == 3)
		{
			recordThreePointer(p_player, p_success);
		}
	}

	/// <summary>
	/// Free throws change no streak counter.
	/// </summary>
	public virtual void recordFreeThrow(Player p_player, bool p_success)
	{
		m_attemptedFreeThrows++;
		if(p_success)
		{
			m_freeThrows++;
		}
		p_player.statistics.recordFreeThrow(p_success);
	}

	public virtual void recordThreePointer(Player p_player, bool p_success)
	{
		m_attemptedThreePointers++;
		if(p_success)
		{
			m_threePointers++;
			m_consecutiveThrees++;
		}
		else
		{
			m_consecutiveThrees = 0;
		}
		p_player.statistics.recordThreePointer(p_success);
	}

	/// <summary>
	/// Dunks are tallied apart from field goals, since this method does not call recordFieldGoal.
	/// </summary>
	public virtual void recordDunk(Player p_player, bool p_success)
	{
		m_attemptedDunks++;
		if(p_success)
		{
			m_dunks++;
			m_consecutiveDunks++;
		}
		else
		{
			m_consecutiveDunks = 0;
		}
		p_player.statistics.recordDunk(p_success);
	}

	/// <summary>
	/// p_points is added as given, so the caller decides what a basket is worth.
	/// </summary>
	public virtual void recordPoints(int p_points, Player p_player)
	{
		m_points += p_points;
		p_player.statistics.recordPoints(p_points);
	}

	public virtual void recordBlock(Player p_player)
	{
		m_blocks++;
		p_player.statistics.recordBlock();
	}

	public virtual void recordSteal(Player p_player)
	{
		m_steals++;
		p_player.statistics.recordSteal();
	}

	public virtual void recordAssist(Player p_player)
	{
		m_assists++;
		p_player.statistics.recordAssist();
	}

	/// <summary>
	/// A true p_defensive counts a defensive rebound and a false one an offensive rebound. The
	/// player receives the original flag.
	/// </summary>
	public virtual void recordRebound(Player p_player, bool p_defensive)
	{
		bool defensive = true;
		if(p_defensive == defensive)
		{
			m_defensiveRebounds++;
		}
		else
		{
			m_offensiveRebounds++;
		}
		p_player.statistics.recordRebound(p_defensive);
	}

	public virtual void recordTurnover(Player p_player)
	{
		m_turnovers++;
		p_player.statistics.recordTurnover();
	}

	/// <summary>
	/// Only the team counter changes, and no player is credited.
	/// </summary>
	public virtual void recordTipOff()
	{
		m_tipoffsWon++;
	}

	/// <summary>
	/// score is a second name for points, since both read and write m_points.
	/// </summary>
	public virtual int score
	{
		get
		{
			return m_points;
		}
		set
		{
			m_points = value;
		}
	}

	/// <summary>
	/// Writes the main tallies to the Unity console, one line per counter. The streak counters are
	/// not printed.
	/// </summary>
	public virtual void outputStats()
	{
		Debug.Log("Goals " + m_fieldGoals);
		Debug.Log("Attempted Goals " + m_attemptedFieldGoals);
		Debug.Log("Dunks " + m_dunks);
		Debug.Log("Attempted Dunks " + m_attemptedDunks);
		Debug.Log("FreeThrows " + m_freeThrows);
		Debug.Log("Attempted FreeThrows " + m_attemptedFreeThrows);
		Debug.Log("Points " + m_points);
		Debug.Log("Blocks " + m_blocks);
		Debug.Log("Steals " + m_steals);
		Debug.Log("Assists " + m_assists);
		Debug.Log("Rebounds " + m_rebounds);
		Debug.Log("Turnovers " + m_turnovers);
		Debug.Log("3 Pointers " + m_threePointers);
		Debug.Log("Attempted 3 Pointers " + m_attemptedThreePointers);
	}

	/// <summary>
	/// Does the same zeroing as construct, so either one clears the tallies.
	/// </summary>
	public virtual void reset()
	{
		m_attemptedFieldGoals = 0;
		m_fieldGoals = 0;
		m_attemptedFreeThrows = 0;
		m_freeThrows = 0;
		m_points = 0;
		m_blocks = 0;
		m_steals = 0;
		m_assists = 0;
		m_defensiveRebounds = 0;
		m_offensiveRebounds = 0;
		m_attemptedThreePointers = 0;
		m_threePointers = 0;
		m_turnovers = 0;
		m_attemptedDunks = 0;
		m_dunks = 0;
		m_consecutiveThrees = 0;
		m_consecutiveMisses = 0;
		m_consecutiveGoals = 0;
		m_consecutiveDunks = 0;
	}
}
