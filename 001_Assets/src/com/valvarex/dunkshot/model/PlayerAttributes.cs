/*
 * Holds a player's numeric attributes in a single dictionary keyed by attribute id plus an offset.
 * The id alone holds the base value, id + 100 the boost, id + 1000 the modifier and id + 10000 the
 * banding. One of the construct overloads must run first, because it creates the dictionary that
 * init, readStats and every getter use. init then resets banding and modifiers and fills base and
 * boost values from the player data, or from random test values when no player data is set.
 * Assigning vo reloads the stats the same way and then clears banding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerAttributes : ScriptableObject
{
	public PlayerAttributes()
	{
		// These are the eleven ids that every per-attribute loop walks. Fatigue is among them as
		// id 0, which is the default value of its field, and aggressiveness is id 1.
		this.BASE_ATTRIBUTES = (UnityScript.Lang.Array)(System.Array)new int[]
		{
			PlayerAttributes.ATTRIBUTE_FATIGUE,
			PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS,
			PlayerAttributes.ATTRIBUTE_DUNKING,
			PlayerAttributes.ATTRIBUTE_2_POINT_SHOOTING,
			PlayerAttributes.ATTRIBUTE_3_POINT_SHOOTING,
			PlayerAttributes.ATTRIBUTE_BLOCKING,
			PlayerAttributes.ATTRIBUTE_STEALING,
			PlayerAttributes.ATTRIBUTE_REBOUNDING,
			PlayerAttributes.ATTRIBUTE_AWARENESS,
			PlayerAttributes.ATTRIBUTE_SPEED,
			PlayerAttributes.ATTRIBUTE_HANDLING
		};
	}

	public virtual void construct(PlayerVo p_vo)
	{
		this.m_attributes = new Dictionary<int, double>();
		this.m_vo = p_vo;
		// applyBanding and zeroModifiers only write entries, so they work on the fresh empty
		// dictionary. Base and boost keys are not created until readStats or generateTestStats
		// runs.
		this.applyBanding(0);
		this.zeroModifiers();
	}

	public virtual void construct(PlayerCard p_vo)
	{
		this.m_attributes = new Dictionary<int, double>();
		// Only the card is kept. readStats checks m_vo, so init on an instance built only from a
		// card takes the generateTestStats branch.
		this.m_cardVo = p_vo;
		this.applyBanding(0);
		this.zeroModifiers();
	}

	public virtual void init()
	{
		this.applyBanding(0);
		this.zeroModifiers();
		this.m_fatigueTime = 0.0;
		this.m_benchTime = 0.0;
		this.readStats();
	}

	/// <summary>
	/// After release, any attribute access throws NullReferenceException until construct runs
	/// again. m_cardVo is not cleared.
	/// </summary>
	public virtual void release()
	{
		this.m_attributes = null;
		this.m_vo = null;
	}

	public virtual void readStats()
	{
		bool hasVo = this.m_vo != null;
		if (hasVo)
		{
			int attribute = 0;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.BASE_ATTRIBUTES);
			while (enumerator.MoveNext())
			{
				attribute = RuntimeServices.UnboxInt32(enumerator.Current);
				// Boosts for all eleven ids are cleared first. updateStatsForPlay then writes the
				// nine clamped skill values from the vo.
				this.setAttribute(attribute + PlayerAttributes.BOOST_EXTENTION, 0);
			}
			this.updateStatsForPlay(-1);
			// Aggressiveness and fatigue are not set by updateStatsForPlay, so they are written
			// here. Aggressiveness becomes 1 and fatigue comes from currentFatigue, each with its
			// boost and modifier cleared.
			attribute = PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS;
			this.m_attributes[attribute] = 1.0;
			this.m_attributes[attribute + PlayerAttributes.BOOST_EXTENTION] = 0.0;
			this.m_attributes[attribute + PlayerAttributes.MODIFIER_EXTENTION] = 0.0;
			attribute = PlayerAttributes.ATTRIBUTE_FATIGUE;
			this.m_attributes[attribute] = (double)this.m_vo.currentFatigue;
			this.m_attributes[attribute + PlayerAttributes.BOOST_EXTENTION] = 0.0;
			this.m_attributes[attribute + PlayerAttributes.MODIFIER_EXTENTION] = 0.0;
		}
		else
		{
			this.generateTestStats();
		}
	}

	/// <summary>
	/// Requires m_vo to be set, otherwise it throws NullReferenceException. Each skill is clamped
	/// to 0..Team.MAX_PLAYER_SKILL before it is stored as a base value.
	/// </summary>
	public virtual void updateStatsForPlay(int p_playId)
	{
		PlayerAttributes playerAttributes = this;
		int twoPointShooting = this.m_vo.c_shoot2Point;
		twoPointShooting = playerAttributes.clampSkill(twoPointShooting);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_2_POINT_SHOOTING, twoPointShooting);
		int threePointShooting = this.m_vo.c_shoot3Point;
		threePointShooting = playerAttributes.clampSkill(threePointShooting);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_3_POINT_SHOOTING, threePointShooting);
		int dunking = this.m_vo.c_dunk;
		dunking = playerAttributes.clampSkill(dunking);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_DUNKING, dunking);
		int awareness = this.m_vo.c_awareness;
		awareness = playerAttributes.clampSkill(awareness);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_AWARENESS, awareness);
		int speed = this.m_vo.c_speed;
		speed = playerAttributes.clampSkill(speed);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_SPEED, speed);
		int handling = this.m_vo.c_handling;
		handling = playerAttributes.clampSkill(handling);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_HANDLING, handling);
		int blocking = this.m_vo.c_block;
		blocking = playerAttributes.clampSkill(blocking);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_BLOCKING, blocking);
		int rebounding = this.m_vo.c_rebound;
		rebounding = playerAttributes.clampSkill(rebounding);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_REBOUNDING, rebounding);
		int stealing = this.m_vo.c_steal;
		stealing = playerAttributes.clampSkill(stealing);
		this.setAttribute(PlayerAttributes.ATTRIBUTE_STEALING, stealing);
	}

	private int clampSkill(int p_skill, int p_min, int p_max)
	{
		// For example, with a range of 0 to max, an input of -5 returns 0 and any value above max
		// returns max.
		return Mathf.Min(p_max, Mathf.Max(p_skill, p_min));
	}

	private int clampSkill(int p_skill)
	{
		PlayerAttributes playerAttributes = this;
		return playerAttributes.clampSkill(p_skill, 0, (int)Team.MAX_PLAYER_SKILL);
	}

	/// <summary>
	/// Random.value lies in [0, 1]. Base values therefore fall between 0 and a third of the skill
	/// maximum, boosts between 0 and a fiftieth of it, and modifiers between 0 and 5.
	/// Aggressiveness and fatigue are then fixed at 1 with no boost or modifier.
	/// </summary>
	public virtual void generateTestStats()
	{
		int attribute = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.BASE_ATTRIBUTES);
		while (enumerator.MoveNext())
		{
			attribute = RuntimeServices.UnboxInt32(enumerator.Current);
			this.m_attributes[attribute] = UnityEngine.Random.value * Team.MAX_PLAYER_SKILL / 3;
			this.m_attributes[attribute + PlayerAttributes.BOOST_EXTENTION] = UnityEngine.Random.value * Team.MAX_PLAYER_SKILL / 50;
			this.m_attributes[attribute + PlayerAttributes.MODIFIER_EXTENTION] = (double)(UnityEngine.Random.value * 5f);
		}
		attribute = PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS;
		this.m_attributes[attribute] = 1.0;
		this.m_attributes[attribute + PlayerAttributes.BOOST_EXTENTION] = 0.0;
		this.m_attributes[attribute + PlayerAttributes.MODIFIER_EXTENTION] = 0.0;
		attribute = PlayerAttributes.ATTRIBUTE_FATIGUE;
		this.m_attributes[attribute] = 1.0;
		this.m_attributes[attribute + PlayerAttributes.BOOST_EXTENTION] = 0.0;
		this.m_attributes[attribute + PlayerAttributes.MODIFIER_EXTENTION] = 0.0;
	}

	public virtual void update(float p_alpha, int p_gameTime, bool p_onBench)
	{
		PlayerAttributes playerAttributes = this;
		playerAttributes.updateFatigue(p_gameTime, p_onBench);
	}

	public virtual double getBaseAttribute(int p_attribute)
	{
		return this.m_attributes[p_attribute];
	}

	/// <summary>
	/// Base and boost are each truncated to int before they are added, so base 45.7 and boost 3.9
	/// give 45 + 3 = 48. The modifier and banding entries are not included. A key that was never
	/// written throws KeyNotFoundException.
	/// </summary>
	public virtual double getAttribute(int p_attribute)
	{
		int baseValue = (int)this.m_attributes[p_attribute];
		int boost = (int)this.m_attributes[p_attribute + PlayerAttributes.BOOST_EXTENTION];
		int result = baseValue + boost;
		return (double)result;
	}

	public virtual double getAdjustedAttribute(int p_attribute)
	{
		int baseValue = (int)this.m_attributes[p_attribute];
		int boost = (int)this.m_attributes[p_attribute + PlayerAttributes.BOOST_EXTENTION];
		int total = baseValue + boost;
		// The combined base-plus-boost value selects the row of the adjusted-attribute table, and
		// column 0 of that row is returned, truncated to int.
		DataTable table = GameSettings.instance().getTable(GameSettings.ADJUSTED_ATTRIBUTE_TABLE);
		total = (int)table.getValue(total, 0);
		return (double)total;
	}

	public virtual void printAttributes()
	{
		Debug.Log("player");
		for (int i = 0; i < this.BASE_ATTRIBUTES.length; i++)
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.BASE_ATTRIBUTES[i], ": "), (object)this.getAttribute(RuntimeServices.UnboxInt32(this.BASE_ATTRIBUTES[i]))));
		}
	}

	/// <summary>
	/// Adds to or subtracts from the id + 1000 modifier entry. The stored double passes through
	/// float, so its precision drops to float's. The entry must already exist, which zeroModifiers
	/// ensures for the eleven base ids.
	/// </summary>
	public virtual void applyMinusModifier(int m_left, float m_right)
	{
		int key = m_left + PlayerAttributes.MODIFIER_EXTENTION;
		float current = (float)this.m_attributes[key];
		this.m_attributes[key] = (double)(current - m_right);
	}

	public virtual void applyPlusModifier(int m_left, float m_right)
	{
		int key = m_left + PlayerAttributes.MODIFIER_EXTENTION;
		float current = (float)this.m_attributes[key];
		this.m_attributes[key] = (double)(current + m_right);
	}

	public virtual void zeroModifiers()
	{
		int attribute = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.BASE_ATTRIBUTES);
		while (enumerator.MoveNext())
		{
			attribute = RuntimeServices.UnboxInt32(enumerator.Current);
			this.m_attributes[attribute + PlayerAttributes.MODIFIER_EXTENTION] = 0.0;
		}
	}

	/// <summary>
	/// Writes the exact key it is given. readStats passes id + 100 here to clear boosts, so the key
	/// can be an offset key as well as a base id.
	/// </summary>
	public virtual void setAttribute(int p_attribute, int aggressivness)
	{
		this.m_attributes[p_attribute] = (double)aggressivness;
	}

	public virtual double scaleAttribute(double p_attributeValue, double p_maxValue)
	{
		// Maps a value on the 0..Team.MAX_PLAYER_SKILL scale onto 0..p_maxValue. A value equal to
		// the skill maximum returns p_maxValue, and half of it returns half of p_maxValue.
		return p_maxValue * (p_attributeValue / (double)Team.MAX_PLAYER_SKILL);
	}

	public virtual void applyBanding(int p_level)
	{
		int attribute = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.BASE_ATTRIBUTES);
		while (enumerator.MoveNext())
		{
			attribute = RuntimeServices.UnboxInt32(enumerator.Current);
			this.m_attributes[attribute + PlayerAttributes.BANDING_EXTENTION] = (double)p_level;
		}
		// The loop gives every base id, fatigue id 0 included, a banding of +level. Key 100000 +
		// 10000 = 110000 gets the negated level, so level 3 stores -3. Aggressiveness banding at
		// key 10001 is then forced back to 0.
		this.m_attributes[PlayerAttributes.FATIGUE_ATTRIBUTE + PlayerAttributes.BANDING_EXTENTION] = (double)(-(double)p_level);
		this.m_attributes[PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS + PlayerAttributes.BANDING_EXTENTION] = 0.0;
	}

	public virtual object vo
	{
		set
		{
			PlayerAttributes playerAttributes = this;
			PlayerAttributes playerAttributes2 = this;
			object playerVo = value;
			bool needsCoerce = !(value is PlayerVo);
			if (needsCoerce)
			{
				playerVo = RuntimeServices.Coerce(playerVo, typeof(PlayerVo));
			}
			playerAttributes2.m_vo = (PlayerVo)playerVo;
			// Stats are read before banding is cleared, so the banding that construct wrote is
			// replaced with zeros for all eleven ids.
			this.readStats();
			playerAttributes.zeroBanding();
		}
	}

	private void zeroBanding()
	{
		int attribute = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.BASE_ATTRIBUTES);
		while (enumerator.MoveNext())
		{
			attribute = RuntimeServices.UnboxInt32(enumerator.Current);
			this.m_attributes[attribute + PlayerAttributes.BANDING_EXTENTION] = 0.0;
		}
	}

	private void updateFatigue(int p_gameTime, bool p_onBench)
	{
		// Writes key 100000, which is separate from the id-0 fatigue entry that readStats fills
		// from the vo, and sets it to 0 on every call.
		this.m_attributes[PlayerAttributes.FATIGUE_ATTRIBUTE] = 0.0;
	}

	public UnityScript.Lang.Array BASE_ATTRIBUTES;

	[NonSerialized]
	private static int MINUTE_IN_MILLISECONDS = 60000;

	[NonSerialized]
	public static int ATTRIBUTE_AGGRESSIVENESS = 1;

	[NonSerialized]
	public static int ATTRIBUTE_DUNKING = 2;

	[NonSerialized]
	public static int ATTRIBUTE_2_POINT_SHOOTING = 3;

	[NonSerialized]
	public static int ATTRIBUTE_3_POINT_SHOOTING = 4;

	[NonSerialized]
	public static int ATTRIBUTE_BLOCKING = 5;

	[NonSerialized]
	public static int ATTRIBUTE_STEALING = 6;

	[NonSerialized]
	public static int ATTRIBUTE_REBOUNDING = 7;

	[NonSerialized]
	public static int ATTRIBUTE_AWARENESS = 8;

	[NonSerialized]
	public static int ATTRIBUTE_SPEED = 9;

	[NonSerialized]
	public static int ATTRIBUTE_HANDLING = 10;

	[NonSerialized]
	public static int ATTRIBUTE_FATIGUE;

	[NonSerialized]
	public static int MAXIMUM_FATIGUE = 100;

	/// <summary>
	/// The offsets are spaced far enough apart that any id below 100 plus one offset cannot land on
	/// another id's entry. For example, dunking (2) uses keys 2, 102, 1002 and 10002.
	/// </summary>
	[NonSerialized]
	private static int BOOST_EXTENTION = 100;

	[NonSerialized]
	private static int MODIFIER_EXTENTION = 1000;

	[NonSerialized]
	private static int BANDING_EXTENTION = 10000;

	[NonSerialized]
	private static int FATIGUE_ATTRIBUTE = 100000;

	private double m_fatigueTime;

	private double m_benchTime;

	/// <summary>
	/// Null until construct runs, and null again after release.
	/// </summary>
	private Dictionary<int, double> m_attributes;

	private PlayerVo m_vo;

	private PlayerCard m_cardVo;

	private Player m_player;

	private double m_stateModifier;

	private int m_playId;
}
