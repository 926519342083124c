/*
 * Holds a pvp group number, an expiry split into days and hours, the current and next group
 * tables, and arrays of passed groups and rankings. All are set once in the constructor and read
 * through getters, with no setters.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MyGroup : GameEntity
{
	private int m_pvpGroup = default(int);
	private int m_expiredDays = default(int);
	private int m_expiredHours = default(int);
	private Hashtable m_curGroup = default(Hashtable);
	private Hashtable m_nextGroup = default(Hashtable);
	private UnityScript.Lang.Array m_passedGroups = default(UnityScript.Lang.Array);
	private UnityScript.Lang.Array m_rankings = default(UnityScript.Lang.Array);

	/// <summary>
	/// Tables and arrays are stored as given, not copied, so the getters return the caller's own
	/// objects and later changes on either side are shared.
	/// </summary>
	public MyGroup(int p_pvpGroup, int p_expiredDays, int p_expiredHours, Hashtable p_curGroup, Hashtable p_nextGroup, UnityScript.Lang.Array p_passedGroups, UnityScript.Lang.Array p_rankings)
	{
		m_pvpGroup = p_pvpGroup;
		m_expiredDays = p_expiredDays;
		m_expiredHours = p_expiredHours;
		m_curGroup = p_curGroup;
		m_nextGroup = p_nextGroup;
		m_passedGroups = p_passedGroups;
		m_rankings = p_rankings;
	}

	public virtual int pvpGroup
	{
		get { return m_pvpGroup; }
	}

	public virtual int expiredDays
	{
		get { return m_expiredDays; }
	}

	public virtual int expiredHours
	{
		get { return m_expiredHours; }
	}

	public virtual UnityScript.Lang.Array rankings
	{
		get { return m_rankings; }
	}

	public virtual UnityScript.Lang.Array passedGroups
	{
		get { return m_passedGroups; }
	}

	public virtual Hashtable curGroup
	{
		get { return m_curGroup;}
	}

	public virtual Hashtable nextGroup
	{
		get { return m_nextGroup;}
	}
}
