/*
 * Changes one player attribute by a fixed amount parsed from text: the name before the sign picks
 * the attribute from s_attributeNames and the number after it is the amount. It is always met, and
 * apply adds the amount through applyPlusModifier.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class AttributeModifierPlus : IModifier
{
	protected int m_position;
	protected int m_attribute;
	protected float m_amount;
	
	static private Hashtable s_attributeNames = new Hashtable
	{
		{ "FATIGUE", PlayerAttributes.ATTRIBUTE_FATIGUE },
		{ "AGGRESSIVENESS", PlayerAttributes.ATTRIBUTE_AGGRESSIVENESS },
		{ "DUNKING", PlayerAttributes.ATTRIBUTE_DUNKING },
		{ "2_POINT_SHOOTING", PlayerAttributes.ATTRIBUTE_2_POINT_SHOOTING },
		{ "3_POINT_SHOOTING", PlayerAttributes.ATTRIBUTE_3_POINT_SHOOTING },
		{ "BLOCKING", PlayerAttributes.ATTRIBUTE_BLOCKING },
		{ "STEALING", PlayerAttributes.ATTRIBUTE_STEALING },
		{ "REBOUNDING", PlayerAttributes.ATTRIBUTE_REBOUNDING },
		{ "AWARENESS", PlayerAttributes.ATTRIBUTE_AWARENESS },
		{ "SPEED", PlayerAttributes.ATTRIBUTE_SPEED },
		{ "HANDLING", PlayerAttributes.ATTRIBUTE_HANDLING }
	};
	
	public AttributeModifierPlus( int p_position, string p_modifier ) : this( p_position, p_modifier, '+' )
	{
	}
	
	protected AttributeModifierPlus( int p_position, string p_modifier, char p_sign )
	{
		m_position = p_position;
		// Example: "2_POINT_SHOOTING + 3" splits into "2_POINT_SHOOTING " and " 3", giving
		// ATTRIBUTE_2_POINT_SHOOTING and 3.
		string[] parts = p_modifier.Split( p_sign );
		// An unknown name gives null from the Hashtable and the cast throws; text without the sign
		// leaves one part, so parts[1] throws.
		m_attribute = (int)s_attributeNames[ parts[ 0 ].Trim().ToUpper() ];
		m_amount = UnityScript.Lang.UnityBuiltins.parseFloat( parts[ 1 ].Trim() );
	}
	
	public virtual int type()
	{
		return ModifierType.ATTRIBUTE;
	}
	
	public virtual object position
	{
		get { return m_position; }
	}
	
	public virtual object value
	{
		get { return m_amount; }
	}
	
	public virtual void resetModifier()
	{
	}
	
	public virtual void apply( Player p_player )
	{
		p_player.attributes.applyPlusModifier( m_attribute, m_amount );
	}
	
	public virtual bool isMet( Team p_team )
	{
		return true;
	}
	
	public virtual void debug( Team p_team )
	{
		Debug.Log( "attribute " + m_attribute + " +" + m_amount );
	}
}
