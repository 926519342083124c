/*
 * A PASS action whose text lists pass priorities after colons, so "PASS:3:1" gives [3, 1]; it
 * counts as met once the team has passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class RequiredPassModifier : ActionModifier
{
	public List<int> passPriority;
	
	public RequiredPassModifier( int p_position, string p_modifier ) : base( p_position, "PASS" )
	{
		m_type = ModifierType.PASS;
		passPriority = new List<int>();
		string[] parts = p_modifier.Split( ':' );
		for( int i = 1; i < parts.Length; ++i ) passPriority.Add( int.Parse( parts[ i ].Trim() ) );
	}
	
	public override bool isMet( Team p_team )
	{
		return p_team.phaseController.hasPassed;
	}
}
