using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ActionReqUtil
{
	private List<ActionRequirement> m_requirements;
	
	private ActionReqUtil()
	{
		m_requirements = new List<ActionRequirement>();
		DataTable table = GameSettings.instance().getTable( GameSettings.SKILL_REQUIREMENT_TABLE );
		foreach( object key in table.keys )
		{
			m_requirements.Add( new ActionRequirement( int.Parse( key as string ), table.getRow( key as string ) ) );
		}
	}
	
	// The requirement of the skill with the given id, null if the skill has none.
	public virtual ActionRequirement getRequirement( int p_skillID )
	{
		foreach( ActionRequirement req in m_requirements )
		{
			if( req.id == p_skillID ) return req;
		}
		return null;
	}
	
	// The skill unlocked at the given team level, null if none.
	public virtual ActionRequirement getUnlockForLevel( int p_level )
	{
		foreach( ActionRequirement req in m_requirements )
		{
			if( req.userLevel == p_level ) return req;
		}
		return null;
	}
	
	public virtual string getUnlickSkillNameByLevel( int p_level )
	{
		ActionRequirement req = getUnlockForLevel( p_level );
		return req == null ? null : req.name;
	}
	
	[NonSerialized]
	private static ActionReqUtil s_instance;
	public static ActionReqUtil instance()
	{
		if( null == s_instance ) s_instance = new ActionReqUtil();
		return s_instance;
	}
}
