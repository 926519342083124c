/*
 * Copies a club contribution item out of a decoded Hashtable into typed fields, one key at a time,
 * and exposes them through read-write properties. A key that is absent or holds null is skipped
 * and its field keeps its previous value, so repeated assignVo calls overlay values. Numbers and
 * booleans are parsed from the value's ToString, and text that does not parse throws
 * FormatException.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class ClubContributionItemVo
{
	/// <summary>
	/// The two ids are parsed as long, while level, sell count, remaining count, item type,
	/// contribution and tier are parsed as int. Text above Int32.MaxValue in one of the int keys
	/// therefore throws OverflowException.
	/// </summary>
	public virtual void assignVo(Hashtable p_clubItem)
	{
		bool hasClubMarketId = !RuntimeServices.EqualityOperator(null, p_clubItem["clubMarketId"]);
		if (hasClubMarketId)
		{
			this.m_clubMarketId = long.Parse(p_clubItem["clubMarketId"].ToString());
		}
		bool hasClubId = !RuntimeServices.EqualityOperator(null, p_clubItem["clubId"]);
		if (hasClubId)
		{
			this.m_clubId = long.Parse(p_clubItem["clubId"].ToString());
		}
		bool hasClubLevel = !RuntimeServices.EqualityOperator(null, p_clubItem["clubLevel"]);
		if (hasClubLevel)
		{
			this.m_clubLevel = int.Parse(p_clubItem["clubLevel"].ToString());
		}
		bool hasSellNum = !RuntimeServices.EqualityOperator(null, p_clubItem["sellNum"]);
		if (hasSellNum)
		{
			this.m_sellNum = int.Parse(p_clubItem["sellNum"].ToString());
		}
		bool hasRemainNum = !RuntimeServices.EqualityOperator(null, p_clubItem["remainNum"]);
		if (hasRemainNum)
		{
			this.m_remainNum = int.Parse(p_clubItem["remainNum"].ToString());
		}
		bool hasLocked = !RuntimeServices.EqualityOperator(null, p_clubItem["locked"]);
		if (hasLocked)
		{
			// bool.Parse accepts only "true" or "false" in any letter case, with surrounding white
			// space allowed. A numeric 1 or 0 stored under this key throws FormatException.
			this.m_locked = bool.Parse(p_clubItem["locked"].ToString());
		}
		bool hasItemType = !RuntimeServices.EqualityOperator(null, p_clubItem["itemType"]);
		if (hasItemType)
		{
			this.m_itemType = int.Parse(p_clubItem["itemType"].ToString());
		}
		bool hasContribution = !RuntimeServices.EqualityOperator(null, p_clubItem["contribution"]);
		if (hasContribution)
		{
			this.m_contribution = int.Parse(p_clubItem["contribution"].ToString());
		}
		bool hasItemName = !RuntimeServices.EqualityOperator(null, p_clubItem["itemName"]);
		if (hasItemName)
		{
			// Text fields are taken with ToString and are never parsed, so any non-null value is
			// accepted as is.
			this.m_itemName = p_clubItem["itemName"].ToString();
		}
		bool hasDescription = !RuntimeServices.EqualityOperator(null, p_clubItem["description"]);
		if (hasDescription)
		{
			// The "description" key fills m_desc, which is exposed as the desc property.
			this.m_desc = p_clubItem["description"].ToString();
		}
		bool hasTier = !RuntimeServices.EqualityOperator(null, p_clubItem["tier"]);
		if (hasTier)
		{
			this.m_tier = int.Parse(p_clubItem["tier"].ToString());
		}
	}

	public virtual string desc
	{
		get
		{
			return this.m_desc;
		}
		set
		{
			this.m_desc = value;
		}
	}

	public virtual string itemName
	{
		get
		{
			return this.m_itemName;
		}
		set
		{
			this.m_itemName = value;
		}
	}

	public virtual int contribution
	{
		get
		{
			return this.m_contribution;
		}
		set
		{
			this.m_contribution = value;
		}
	}

	public virtual int itemType
	{
		get
		{
			return this.m_itemType;
		}
		set
		{
			this.m_itemType = value;
		}
	}

	public virtual long clubMarketId
	{
		get
		{
			return this.m_clubMarketId;
		}
		set
		{
			this.m_clubMarketId = value;
		}
	}

	public virtual long clubId
	{
		get
		{
			return this.m_clubId;
		}
		set
		{
			this.m_clubId = value;
		}
	}

	public virtual int clubLevel
	{
		get
		{
			return this.m_clubLevel;
		}
		set
		{
			this.m_clubLevel = value;
		}
	}

	public virtual int sellNum
	{
		get
		{
			return this.m_sellNum;
		}
		set
		{
			this.m_sellNum = value;
		}
	}

	public virtual int remainNum
	{
		get
		{
			return this.m_remainNum;
		}
		set
		{
			this.m_remainNum = value;
		}
	}

	public virtual bool locked
	{
		get
		{
			return this.m_locked;
		}
		set
		{
			this.m_locked = value;
		}
	}

	public virtual int tier
	{
		get
		{
			return this.m_tier;
		}
		set
		{
			this.m_tier = value;
		}
	}

	private long m_clubMarketId;

	private long m_clubId;

	private int m_clubLevel;

	private int m_sellNum;

	private int m_remainNum;

	private int m_itemType;

	private int m_contribution;

	private bool m_locked;

	private string m_itemName;

	private string m_desc;

	private int m_tier;
}
