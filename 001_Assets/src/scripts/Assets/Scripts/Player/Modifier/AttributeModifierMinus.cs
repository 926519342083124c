/*
 * Parses "NAME-amount" like its base class but splits on '-', and applies the amount through
 * applyMinusModifier instead of adding it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AttributeModifierMinus : AttributeModifierPlus
{
	public AttributeModifierMinus( int p_position, string p_modifier ) : base( p_position, p_modifier, '-' )
	{
	}
	
	public override void apply( Player p_player )
	{
		p_player.attributes.applyMinusModifier( m_attribute, m_amount );
	}
	
	public override void debug( Team p_team )
	{
		Debug.Log( "attribute " + m_attribute + " -" + m_amount );
	}
}
