/*
 * Extends Card for cards that raise one skill: assignVo runs the base mapping, turns the subtype
 * into a localized skill name and reads the boost amount that value reports.
 */
using System;
using UnityScript.Lang;

[Serializable()]
public class SkillBoostCard : Card
{
	private int m_boostValue = 0;

	public SkillBoostCard ()
	{
	}
	
	public override void assignVo (System.Collections.Hashtable p_cardVo)
	{
		base.assignVo(p_cardVo);
		
		// Subtypes outside 1 to 7 keep this placeholder. The numbering matches
		// PlayerCard.slotState, where subtype 1 is shoot and 7 is speed.
		this.m_subtypeString = "NOT FOUND";
		switch (m_subtype)
		{
			case 1:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_SHOOT);
				break;
			
			case 2:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_DUNK);
				break;
			
			case 5:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_PASS);
				break;
			
			case 3:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_DEFENSE);
				break;
			
			case 4:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_REBOUND);
				break;
			
			case 6:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_VISION);
				break;
			
			case 7:
				this.m_subtypeString = Localization.getString(Localization.TXT_SKILL_SPEED);
				break;
		}
		
		// boostValue is required, since a missing key makes ToString throw.
		this.m_boostValue = (int) UnityBuiltins.parseInt(p_cardVo["boostValue"].ToString());
	}
	
	public virtual string skillString // readonly
	{
		get
		{
			return this.m_subtypeString;
		}
	}
	
	public override int value // readonly
	{
		get
		{
			return this.m_boostValue;
		}
	}
	
	public virtual int skillTarget // readonly
	{
		get
		{
			return this.m_subtype;
		}
	}
}
