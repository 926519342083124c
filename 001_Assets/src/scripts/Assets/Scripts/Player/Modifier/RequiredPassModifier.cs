using UnityEngine;
using System;
using System.Collections.Generic;

// "PASS:i:j...": the phase ends once the team has passed; the court players i, j... (indices into courtPlayers) are the
// preferred pass targets, in that order.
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
