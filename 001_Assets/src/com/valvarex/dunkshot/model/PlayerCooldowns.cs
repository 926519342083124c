/*
 * Tracks the remaining cooldown time for each skill of one player in a list indexed by skill id,
 * and counts it down with elapsed game time. The list comes from setCooldowns and must be set
 * before update, resetSkill or isAvailable is called. Each instance takes the next value of a
 * static counter as its m_id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerCooldowns : UnityEngine.Object
{
	public PlayerCooldowns()
	{
		PlayerCooldowns playerCooldowns = this;
		int currentId;
		PlayerCooldowns.id = (currentId = PlayerCooldowns.id) + 1;
		playerCooldowns.m_id = currentId;
	}

	public virtual void init()
	{
	}

	public virtual List<double> getCooldowns()
	{
		return this.m_skillList;
	}

	/// <summary>
	/// Stores the caller's list itself, not a copy, so changes made through either reference are
	/// shared.
	/// </summary>
	public virtual void setCooldowns(List<double> p_cooldowns)
	{
		this.m_skillList = p_cooldowns;
	}

	public virtual void resetSkill(int p_skillID, int p_attributePoints)
	{
		DataTable table = GameSettings.instance().getTable(GameSettings.SKILL_COOLDOWN_TABLE);
		double baseCooldown = table.getValue(p_skillID, 1);
		double reductionPerPoint = table.getValue(p_skillID, 2);
		// Table columns 1 and 2 give the cooldown in game minutes and the reduction per attribute
		// point. For example, base 2, reduction 0.05 and 20 points give 2 - 1 = 1 minute, stored
		// as 60000 ms. A result of zero or below stores 0.
		double cooldown = baseCooldown - (double)p_attributePoints * reductionPerPoint;
		bool hasCooldown = cooldown > 0.0;
		if (hasCooldown)
		{
			this.m_skillList[p_skillID] = cooldown * (double)this.GAME_MINUTES_TO_MILLISECONDS;
		}
		else
		{
			this.m_skillList[p_skillID] = 0.0;
		}
	}

	public virtual bool isAvailable(int p_skillID)
	{
		// Only an exact 0 counts as available. update clamps values at 0 so they do reach it.
		return this.m_skillList[p_skillID] == 0.0;
	}

	public virtual void update(double p_gameTime)
	{
		int count = this.m_skillList.Count;
		for (int i = 0; i < count; i++)
		{
			double remaining = this.m_skillList[i];
			bool isReady = remaining <= 0.0;
			if (!isReady)
			{
				// Time remaining below zero is clamped to 0, so it never goes negative.
				remaining -= p_gameTime;
				bool isBelowZero = remaining < 0.0;
				if (isBelowZero)
				{
					remaining = 0.0;
				}
				this.m_skillList[i] = remaining;
			}
		}
	}

	private int GAME_MINUTES_TO_MILLISECONDS = 60000;

	private int m_id;

	[NonSerialized]
	private static int id;

	private List<double> m_skillList;
}
