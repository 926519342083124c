/*
 * Describes a reward card by name, base id, tier, type, portrait number, rating, lineup position
 * and generation, filled from a Hashtable by assignVo. The positionAbbreviation getter turns the
 * stored lineup position into a localized short label on each read.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable()]
public class RewardCard
{
	private string m_positionAbbreviation = null;
	
	private string m_name = null;
	
	private int m_baseCardId = 0;
	
	private int m_tier = 0;
	
	private int m_cardType = 0;

	private int m_potrait = 0;
	
	private int m_rating = 0;
	
	private int m_lineUpPosition = 0;
	
	private int m_generation = 0;
	
	public RewardCard ()
	{
		// Generation starts at 1 rather than 0, so a table without a generation key still yields
		// generation 1.
		m_generation = 1;
	}
	
	/// <summary>
	/// Every key is optional, and a missing or null entry keeps the field's current value. Numeric
	/// entries go through ToString and UnityBuiltins.parseInt, and the result is cast to int.
	/// </summary>
	public virtual void assignVo (Hashtable p_cardVo)
	{
		if(!(null == p_cardVo["cardName"]))
			m_name = p_cardVo["cardName"].ToString();
			
		if(!(null == p_cardVo["baseCardId"]))
			m_baseCardId = (int) UnityBuiltins.parseInt(p_cardVo["baseCardId"].ToString());
			
		if(!(null == p_cardVo["tier"]))
			m_tier = (int) UnityBuiltins.parseInt(p_cardVo["tier"].ToString());
			
		if(!(null == p_cardVo["cardType"]))
			m_cardType = (int) UnityBuiltins.parseInt(p_cardVo["cardType"].ToString());
			
		if(!(null == p_cardVo["potrait"]))
			m_potrait = (int) UnityBuiltins.parseInt(p_cardVo["potrait"].ToString());
			
		if(!(null == p_cardVo["rating"]))
			m_rating = (int) UnityBuiltins.parseInt(p_cardVo["rating"].ToString());
			
		if(!(null == p_cardVo["lineUpPosition"]))
			m_lineUpPosition = (int) UnityBuiltins.parseInt(p_cardVo["lineUpPosition"].ToString());
			
		if (!(null == p_cardVo["generation"]))
			m_generation = (int) UnityBuiltins.parseInt(p_cardVo["generation"].ToString());
	}
	
	public virtual string positionAbbreviation // readonly
	{
		get
		{
			// Positions 1 to 5 map to the PG, SG, SF, PF and C labels, and the label is cached in
			// the field. Any other position returns whatever the field last held, which is null
			// unless the setter or an earlier read stored a label. Once lineUpPosition changes to
			// 3, the next read overwrites any stored value with the SF label.
			switch (this.m_lineUpPosition)
			{
				case 1:
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_PG);
					break;
				
				case 2:
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_SG);
					break;
				
				case 3:
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_SF);
					break;
				
				case 4:
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_PF);
					break;
				
				case 5:
					this.m_positionAbbreviation = Localization.getString(Localization.TXT_POSITION_C);
					break;
			}
			
			return this.m_positionAbbreviation;
		}
		set
		{
			m_positionAbbreviation = value;
		}
	}
	
	public virtual string name
	{
		get
		{
			return m_name;
		}
		set
		{
			m_name = value;
		}
	}
	
	public virtual int baseCardId
	{
		get
		{
			return m_baseCardId;
		}
		set
		{
			m_baseCardId = value;
		}
	}
	
	public virtual int tier
	{
		get
		{
			return m_tier;
		}
		set
		{
			m_tier = value;
		}
	}
	
	public virtual int cardType
	{
		get
		{
			return m_cardType;
		}
		set
		{
			m_cardType = value;
		}
	}
	
	public virtual int potrait
	{
		get
		{
			return m_potrait;
		}
		set
		{
			m_potrait = value;
		}
	}
	
	public virtual int rating
	{
		get
		{
			return m_rating;
		}
		set
		{
			m_rating = value;
		}
	}
	
	public virtual int lineUpPosition
	{
		get
		{
			return m_lineUpPosition;
		}
		set
		{
			m_lineUpPosition = value;
		}
	}
	
	public virtual int generation
	{
		get
		{
			return m_generation;
		}
		set
		{
			m_generation = value;
		}
	}
}
