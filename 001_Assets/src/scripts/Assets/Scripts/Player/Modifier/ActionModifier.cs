/*
 * A modifier that names an action: the text is trimmed and upper-cased, then typed as SHOOT,
 * NO_DECISION or a general ACTION. Only ACTION modifiers are pushed onto the player's action list
 * by apply, and only SHOOT ones wait until the team has shot; newModifier routes any text starting
 * with PASS to RequiredPassModifier instead, both with position 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ActionModifier : IModifier
{
	protected int m_position;
	protected string m_action;
	protected int m_type;
	
	public ActionModifier( int p_position, string p_action )
	{
		m_position = p_position;
		m_action = p_action.Trim().ToUpper();
		m_type = m_action == "SHOOT" ? ModifierType.SHOOT : m_action == "NO_DECISION" ? ModifierType.NO_DECISION : ModifierType.ACTION;
	}
	
	static public IModifier newModifier( string p_modifier )
	{
		if( p_modifier.Trim().ToUpper().StartsWith( "PASS" ) ) return new RequiredPassModifier( 0, p_modifier );
		return new ActionModifier( 0, p_modifier );
	}
	
	public virtual int type()
	{
		return m_type;
	}
	
	public virtual object position
	{
		get { return m_position; }
	}
	
	public virtual object value
	{
		get { return m_action; }
	}
	
	public virtual void resetModifier()
	{
	}
	
	public virtual void apply( Player p_player )
	{
		if( m_type == ModifierType.ACTION ) p_player.actionModifiers.push( m_action );
	}
	
	public virtual bool isMet( Team p_team )
	{
		if( m_type == ModifierType.SHOOT ) return p_team.phaseController.hasShot;
		return true;
	}
	
	public virtual void debug( Team p_team )
	{
		Debug.Log( "action " + m_action + " met: " + isMet( p_team ) );
	}
}
