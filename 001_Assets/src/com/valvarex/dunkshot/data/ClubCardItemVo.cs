/*
 * Fills one club card listing from a decoded Hashtable. assignVo copies each scalar key that is
 * present into its field, then builds at most one card object from the nested "userCardVo" table.
 * Keys that are missing or null leave their field at its previous value, so a second call overlays
 * values rather than replacing the whole object. Numbers and booleans are read through ToString
 * and Parse, so text that does not parse throws FormatException. The properties are plain
 * read-write accessors over the same fields.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class ClubCardItemVo
{
	/// <summary>
	/// A Hashtable returns null for an absent key, so each null check covers both a missing key and
	/// one stored with a null value. The dates are parsed as long, and nothing in this method turns
	/// them into date types.
	/// </summary>
	public virtual void assignVo(Hashtable p_clubCardItem)
	{
		bool hasUserId = !RuntimeServices.EqualityOperator(null, p_clubCardItem["userId"]);
		if (hasUserId)
		{
			this.m_userId = long.Parse(p_clubCardItem["userId"].ToString());
		}
		bool hasClubMarketId = !RuntimeServices.EqualityOperator(null, p_clubCardItem["clubMarketId"]);
		if (hasClubMarketId)
		{
			this.m_clubMarketId = long.Parse(p_clubCardItem["clubMarketId"].ToString());
		}
		bool hasSellCoin = !RuntimeServices.EqualityOperator(null, p_clubCardItem["sellCoin"]);
		// The price field is filled from the "sellCoin" key. No key named "price" is read.
		if (hasSellCoin)
		{
			this.m_price = long.Parse(p_clubCardItem["sellCoin"].ToString());
		}
		bool hasStartDate = !RuntimeServices.EqualityOperator(null, p_clubCardItem["startDate"]);
		if (hasStartDate)
		{
			this.m_startDate = long.Parse(p_clubCardItem["startDate"].ToString());
		}
		bool hasEndDate = !RuntimeServices.EqualityOperator(null, p_clubCardItem["endDate"]);
		if (hasEndDate)
		{
			this.m_endDate = long.Parse(p_clubCardItem["endDate"].ToString());
		}
		bool hasState = !RuntimeServices.EqualityOperator(null, p_clubCardItem["state"]);
		if (hasState)
		{
			this.m_state = int.Parse(p_clubCardItem["state"].ToString());
		}
		bool hasEmpty = !RuntimeServices.EqualityOperator(null, p_clubCardItem["empty"]);
		if (hasEmpty)
		{
			this.m_isEmpty = bool.Parse(p_clubCardItem["empty"].ToString());
		}
		bool hasUserCard = !RuntimeServices.EqualityOperator(null, p_clubCardItem["userCardVo"]);
		// Player cards take precedence over gear cards. A UserPlayerCard is built when
		// "playerCardVos" holds at least one entry, and "gearCardVos" is consulted only when the
		// player list is null or empty. Only element 0 of the chosen list is used, and any further
		// entries are ignored.
		if (hasUserCard)
		{
			Hashtable userCard = p_clubCardItem["userCardVo"] as Hashtable;
			ArrayList playerCards = null;
			ArrayList gearCards = null;
			bool hasPlayerCards = !RuntimeServices.EqualityOperator(null, userCard["playerCardVos"]);
			if (hasPlayerCards)
			{
				playerCards = (userCard["playerCardVos"] as ArrayList);
			}
			bool hasGearCards = !RuntimeServices.EqualityOperator(null, userCard["gearCardVos"]);
			if (hasGearCards)
			{
				gearCards = (userCard["gearCardVos"] as ArrayList);
			}
			if (!RuntimeServices.EqualityOperator(null, playerCards) && playerCards.Count != 0)
			{
				this.m_userCardVo = new UserPlayerCard();
				Card playerCard = this.m_userCardVo;
				object playerCardData = playerCards[0];
				// An entry that is not already a Hashtable is converted by the Boo runtime before
				// it is passed to the card's own assignVo.
				if (!(playerCardData is Hashtable))
				{
					playerCardData = RuntimeServices.Coerce(playerCardData, typeof(Hashtable));
				}
				playerCard.assignVo((Hashtable)playerCardData);
			}
			else if (!RuntimeServices.EqualityOperator(null, gearCards) && gearCards.Count != 0)
			{
				this.m_userCardVo = new UserGearCard();
				Card gearCard = this.m_userCardVo;
				object gearCardData = gearCards[0];
				if (!(gearCardData is Hashtable))
				{
					gearCardData = RuntimeServices.Coerce(gearCardData, typeof(Hashtable));
				}
				gearCard.assignVo((Hashtable)gearCardData);
			}
		}
	}

	public virtual long userId
	{
		get
		{
			return this.m_userId;
		}
		set
		{
			this.m_userId = value;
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

	public virtual long price
	{
		get
		{
			return this.m_price;
		}
		set
		{
			this.m_price = value;
		}
	}

	public virtual long startDate
	{
		get
		{
			return this.m_startDate;
		}
		set
		{
			this.m_startDate = value;
		}
	}

	public virtual long endDate
	{
		get
		{
			return this.m_endDate;
		}
		set
		{
			this.m_endDate = value;
		}
	}

	public virtual int state
	{
		get
		{
			return this.m_state;
		}
		set
		{
			this.m_state = value;
		}
	}

	public virtual bool isEmpty
	{
		get
		{
			return this.m_isEmpty;
		}
		set
		{
			this.m_isEmpty = value;
		}
	}

	/// <summary>
	/// Typed as the base Card, so it holds whichever subclass assignVo created. It keeps its
	/// earlier value, null on a fresh object, when neither list had any entries.
	/// </summary>
	public virtual Card userCardVo
	{
		get
		{
			return this.m_userCardVo;
		}
		set
		{
			this.m_userCardVo = value;
		}
	}

	private long m_userId;

	private long m_clubMarketId;

	private long m_price;

	private long m_startDate;

	private long m_endDate;

	private int m_state;

	private bool m_isEmpty;

	private Card m_userCardVo;
}
