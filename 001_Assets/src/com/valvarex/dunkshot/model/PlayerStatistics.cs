/*
 * Counts a player's box-score events over a game. Each record method increments an attempt counter
 * and, on success, a make counter, while update adds elapsed time only when the player is not on
 * the bench. construct and reset clear the same fifteen totals and leave the four streak counters
 * alone. The properties expose the totals read-only, and timeOnCourt is rounded to the nearest
 * multiple of 1000.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerStatistics : ScriptableObject
{
	public virtual void construct()
	{
		this.m_attemptedFieldGoals = 0;
		this.m_fieldGoals = 0;
		this.m_attemptedFreeThrows = 0;
		this.m_freeThrows = 0;
		this.m_points = 0;
		this.m_blocks = 0;
		this.m_steals = 0;
		this.m_assists = 0;
		this.m_offensiveRebounds = 0;
		this.m_defensiveRebounds = 0;
		this.m_attemptedThreePointers = 0;
		this.m_threePointers = 0;
		this.m_turnovers = 0;
		this.m_attemptedDunks = 0;
		this.m_dunks = 0;
		this.m_timeOnCourt = 0.0;
	}

	/// <summary>
	/// A make extends the goal streak and clears the miss streak, and a miss does the reverse.
	/// After any call, at least one of the two streaks is therefore 0.
	/// </summary>
	public virtual void recordFieldGoal(bool p_success)
	{
		this.m_attemptedFieldGoals++;
		if (p_success)
		{
			this.m_fieldGoals++;
			this.m_consecutiveGoals++;
			this.m_consecutiveMisses = 0;
		}
		else
		{
			this.m_consecutiveGoals = 0;
			this.m_consecutiveMisses++;
		}
	}

	public virtual void recordFreeThrow(bool p_success)
	{
		this.m_attemptedFreeThrows++;
		if (p_success)
		{
			this.m_freeThrows++;
		}
	}

	/// <summary>
	/// Points are not derived from the shot records, so they stay at zero unless this method is
	/// called as well.
	/// </summary>
	public virtual void recordPoints(int p_points)
	{
		this.m_points += p_points;
	}

	public virtual void recordBlock()
	{
		this.m_blocks++;
	}

	public virtual void recordSteal()
	{
		this.m_steals++;
	}

	public virtual void recordAssist()
	{
		this.m_assists++;
	}

	public virtual void recordRebound(bool p_defensive)
	{
		// Only true counts as defensive; false records an offensive rebound.
		bool defensive = true;
		bool isDefensive = p_defensive == defensive;
		if (isDefensive)
		{
			this.m_defensiveRebounds++;
		}
		else
		{
			this.m_offensiveRebounds++;
		}
	}

	/// <summary>
	/// Three-pointers keep their own attempt count, make count and streak. A miss resets only the
	/// three-point streak and leaves the field goal streaks unchanged.
	/// </summary>
	public virtual void recordThreePointer(bool p_success)
	{
		this.m_attemptedThreePointers++;
		if (p_success)
		{
			this.m_threePointers++;
			this.m_consecutiveThrees++;
		}
		else
		{
			this.m_consecutiveThrees = 0;
		}
	}

	public virtual void recordTurnover()
	{
		this.m_turnovers++;
	}

	/// <summary>
	/// Dunks are counted separately from field goals in the same way, and a miss clears only the
	/// dunk streak.
	/// </summary>
	public virtual void recordDunk(bool p_success)
	{
		this.m_attemptedDunks++;
		if (p_success)
		{
			this.m_dunks++;
			this.m_consecutiveDunks++;
		}
		else
		{
			this.m_consecutiveDunks = 0;
		}
	}

	public virtual void recordTimeOnCourt(double p_gameTime)
	{
		this.m_timeOnCourt += p_gameTime;
	}

	/// <summary>
	/// Bench time is never added, so timeOnCourt covers only the intervals passed while p_onBench
	/// is false.
	/// </summary>
	public virtual void update(double p_alpha, double p_gameTime, bool p_onBench)
	{
		if (!p_onBench)
		{
			this.recordTimeOnCourt(p_gameTime);
		}
	}

	/// <summary>
	/// Clears the same fields as construct, so the streak counters carry over a reset.
	/// </summary>
	public virtual void reset()
	{
		this.m_attemptedFieldGoals = 0;
		this.m_fieldGoals = 0;
		this.m_attemptedFreeThrows = 0;
		this.m_freeThrows = 0;
		this.m_points = 0;
		this.m_blocks = 0;
		this.m_steals = 0;
		this.m_assists = 0;
		this.m_offensiveRebounds = 0;
		this.m_defensiveRebounds = 0;
		this.m_attemptedThreePointers = 0;
		this.m_threePointers = 0;
		this.m_turnovers = 0;
		this.m_attemptedDunks = 0;
		this.m_dunks = 0;
		this.m_timeOnCourt = 0.0;
	}

	public virtual int successfulDunks
	{
		get
		{
			return this.m_dunks;
		}
	}

	public virtual int successfulFieldGoals
	{
		get
		{
			return this.m_fieldGoals;
		}
	}

	public virtual int successfulThreePointers
	{
		get
		{
			return this.m_threePointers;
		}
	}

	public virtual int successfulFreeThrows
	{
		get
		{
			return this.m_freeThrows;
		}
	}

	public virtual int attemptedDunks
	{
		get
		{
			return this.m_attemptedDunks;
		}
	}

	public virtual int attemptedFieldGoals
	{
		get
		{
			return this.m_attemptedFieldGoals;
		}
	}

	public virtual int attemptedThreePointers
	{
		get
		{
			return this.m_attemptedThreePointers;
		}
	}

	public virtual int attemptedFreeThrows
	{
		get
		{
			return this.m_attemptedFreeThrows;
		}
	}

	public virtual int points
	{
		get
		{
			return this.m_points;
		}
	}

	public virtual int blocks
	{
		get
		{
			return this.m_blocks;
		}
	}

	public virtual int offensiveRebounds
	{
		get
		{
			return this.m_offensiveRebounds;
		}
	}

	public virtual int defensiveRebounds
	{
		get
		{
			return this.m_defensiveRebounds;
		}
	}

	public virtual int turnovers
	{
		get
		{
			return this.m_turnovers;
		}
	}

	public virtual int steals
	{
		get
		{
			return this.m_steals;
		}
	}

	public virtual int assists
	{
		get
		{
			return this.m_assists;
		}
	}

	public virtual int timeOnCourt
	{
		get
		{
			// The remainder is truncated to int before the comparison, so exactly 500 rounds down.
			// For example, 12500.7 gives remainder 500 and returns 12000, while 12501 gives
			// remainder 501 and returns 13000.
			int remainder = (int)(this.m_timeOnCourt % 1000.0);
			bool roundDown = remainder <= 500;
			int result;
			if (roundDown)
			{
				result = (int)(this.m_timeOnCourt - (double)remainder);
			}
			else
			{
				result = (int)(this.m_timeOnCourt + 1000.0 - (double)remainder);
			}
			return result;
		}
	}

	private int m_attemptedFieldGoals;

	private int m_fieldGoals;

	private int m_attemptedFreeThrows;

	private int m_freeThrows;

	private int m_points;

	private int m_blocks;

	private int m_steals;

	private int m_assists;

	private int m_offensiveRebounds;

	private int m_defensiveRebounds;

	private int m_attemptedThreePointers;

	private int m_threePointers;

	private int m_turnovers;

	private int m_attemptedDunks;

	private int m_dunks;

	private double m_timeOnCourt;

	/// <summary>
	/// Neither construct nor reset clears these, so streaks persist across both.
	/// </summary>
	private int m_consecutiveThrees;

	private int m_consecutiveMisses;

	private int m_consecutiveGoals;

	private int m_consecutiveDunks;
}
