using System;
using UnityEngine;

[Serializable]
public class ActionRequirement
{
	public int id;
	public string name;
	public int userLevel;
	public int skill1;
	public int req1;
	public int skill2;
	public int req2;
	public string positions;
	
	// The skills' names, indexed by PlayerSkill.
	static private string[] s_skillNames = new string[] { Localization.TXT_SKILL_SHOOT, Localization.TXT_SKILL_DUNK, Localization.TXT_SKILL_DEFENSE, Localization.TXT_SKILL_REBOUND, Localization.TXT_SKILL_PASS, Localization.TXT_SKILL_VISION, Localization.TXT_SKILL_SPEED };
	
	public ActionRequirement( int p_id, UnityScript.Lang.Array p_row )
	{
		id = p_id;
		name = p_row[ 0 ].ToString();
		userLevel = Convert.ToInt32( p_row[ 1 ] );
		skill1 = Convert.ToInt32( p_row[ 2 ] );
		req1 = Convert.ToInt32( p_row[ 3 ] );
		skill2 = Convert.ToInt32( p_row[ 4 ] );
		req2 = Convert.ToInt32( p_row[ 5 ] );
		positions = p_row[ 6 ].ToString();
	}
	
	// The name of the first or second required skill, null if there is none.
	public virtual string getSkillReqName( int p_index )
	{
		int skill = p_index == 1 ? skill1 : skill2;
		return skill < 0 ? null : Localization.getString( s_skillNames[ skill ] );
	}
	
	// The card's value (base and boost) in the given skill, 0 for none.
	public virtual int getAttributeValue( int p_skill, PlayerCard p_card )
	{
		return p_skill < 0 ? 0 : p_card.getSkill( p_skill );
	}
	
	public virtual bool checkPosition( PlayerCard p_card )
	{
		return positions.Length == 0 || positions.IndexOf( p_card.position.ToString() ) != -1;
	}
}
