/*
 * Keeps skill cooldown timers for ten player slots split across two teams, and converts them to
 * and from a comma-separated hex string. init creates one PlayerCooldowns per slot, attaches slots
 * 0 to 4 to the first team's court players and slots 5 to 9 to the second team's, and then loads
 * an all-zero list. init must run before update or serializeCooldown, because both read
 * m_playerCooldowns. The string begins with the per-player skill count in hex, followed by every
 * player's values in slot order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CooldownManager : UnityEngine.Object
{
	public virtual void init(Team p_firstTeam, Team p_secondTeam)
	{
		this.m_playerCooldowns = new List<PlayerCooldowns>(CooldownManager.NUM_PLAYERS);
		for (int i = 0; i < CooldownManager.NUM_PLAYERS; i++)
		{
			PlayerCooldowns playerCooldowns = new PlayerCooldowns();
			playerCooldowns.init();
			this.m_playerCooldowns.Add(playerCooldowns);
		}
		this.reassignCooldowns(p_firstTeam, p_secondTeam);
		this.parseCooldown(null);
	}

	public virtual void reassignCooldowns(Team p_firstTeam, Team p_secondTeam)
	{
		// 10 * 0.5 gives 5 slots per team. Slot i below 5 maps to first-team player i, and slot i
		// from 5 up maps to second-team player i - 5.
		int playersPerTeam = (int)((float)CooldownManager.NUM_PLAYERS * 0.5f);
		for (int i = 0; i < CooldownManager.NUM_PLAYERS; i++)
		{
			PlayerCooldowns playerCooldowns = this.m_playerCooldowns[i];
			bool isFirstTeam = i < playersPerTeam;
			if (isFirstTeam)
			{
				bool hasFirstTeamPlayers = p_firstTeam.courtPlayers.Count > 0;
				if (hasFirstTeamPlayers)
				{
					// The court player receives the same PlayerCooldowns object, not a copy. Later
					// update and parseCooldown calls are therefore visible through the player.
					p_firstTeam.courtPlayers[i].cooldowns = playerCooldowns;
				}
			}
			else
			{
				// When a team's courtPlayers list is empty, its five slots stay unattached, but
				// they are still updated and serialized.
				bool hasSecondTeamPlayers = p_secondTeam.courtPlayers.Count > 0;
				if (hasSecondTeamPlayers)
				{
					p_secondTeam.courtPlayers[i - playersPerTeam].cooldowns = playerCooldowns;
				}
			}
		}
	}

	public virtual string newCooldownList()
	{
		// With 24 skills this returns "18", which is 24 in hex, followed by 240 ",0" entries, one
		// for each skill of each player.
		string text = CooldownManager.NUM_SKILLS.ToString("x");
		for (int i = 0; i < CooldownManager.NUM_SKILLS * CooldownManager.NUM_PLAYERS; i++)
		{
			text = RuntimeServices.op_Addition(text, ",0");
		}
		return text;
	}

	public virtual void parseCooldown(string p_cooldownList)
	{
		bool isMissing = p_cooldownList == null;
		if (isMissing)
		{
			p_cooldownList = this.newCooldownList();
		}
		string[] array = p_cooldownList.Split(new char[]
		{
			','
		});
		// The header records how many values were stored per player, so a string written with
		// fewer skills still parses. Player i's skill j sits at index i * storedSkillCount + j +
		// 1, where the +1 skips the header. Skills at or beyond the stored count start at 0. For
		// example, with header "2", player 1's skill 1 is read from index 4.
		int storedSkillCount = int.Parse(array[0], NumberStyles.HexNumber);
		for (int i = 0; i < CooldownManager.NUM_PLAYERS; i++)
		{
			List<double> list = new List<double>();
			for (int j = 0; j < CooldownManager.NUM_SKILLS; j++)
			{
				bool isNotStored = j >= storedSkillCount;
				if (isNotStored)
				{
					list.Add(0.0);
				}
				else
				{
					int index = i * storedSkillCount + j + 1;
					// Stored values count whole units of 1000, so hex "a" becomes 10 * 1000 =
					// 10000.
					double cooldown = (double)(int.Parse(array[index], NumberStyles.HexNumber) * CooldownManager.STORAGE_FACTOR);
					list.Add(cooldown);
				}
			}
			this.m_playerCooldowns[i].setCooldowns(list);
		}
	}

	public virtual void update(double p_gameTime)
	{
		int count = this.m_playerCooldowns.Count;
		for (int i = 0; i < count; i++)
		{
			PlayerCooldowns playerCooldowns = this.m_playerCooldowns[i];
			playerCooldowns.update(p_gameTime);
		}
	}

	public virtual string serializeCooldown()
	{
		CooldownManager cooldownManager = this;
		string text = RuntimeServices.op_Addition(string.Empty, CooldownManager.NUM_SKILLS.ToString("x"));
		for (int i = 0; i < CooldownManager.NUM_PLAYERS; i++)
		{
			text = RuntimeServices.op_Addition(text, ",");
			PlayerCooldowns playerCooldowns = this.m_playerCooldowns[i];
			List<double> cooldowns = playerCooldowns.getCooldowns();
			text = RuntimeServices.op_Addition(text, cooldownManager.convertToString(cooldowns));
		}
		return text;
	}

	private string convertToString(List<double> p_cooldowns)
	{
		int count = p_cooldowns.Count;
		string text = null;
		for (int i = 0; i < count; i++)
		{
			bool needsSeparator = i != 0;
			if (needsSeparator)
			{
				text = RuntimeServices.op_Addition(text, ",");
			}
			// Each value is divided by 1000 and truncated before it is formatted as hex. A
			// remaining 2999.0 is therefore written as "2" and reads back as 2000.
			int storedValue = (int)(p_cooldowns[i] / (double)CooldownManager.STORAGE_FACTOR);
			text = RuntimeServices.op_Addition(text, storedValue.ToString("x"));
		}
		return text;
	}

	private List<PlayerCooldowns> m_playerCooldowns;

	[NonSerialized]
	private static int NUM_PLAYERS = 10;

	[NonSerialized]
	private static int NUM_SKILLS = 24;

	[NonSerialized]
	private static int STORAGE_FACTOR = 1000;
}
