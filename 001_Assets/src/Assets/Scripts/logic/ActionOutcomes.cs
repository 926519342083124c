/*
 * Numbers the outcomes an action can have, from 0 to 8, and maps their names to those numbers
 * through one lazily created instance. Three of the names are also kept as public strings.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ActionOutcomes {
	public static int JUMPSHOT = 0;
	public static int DRIVE_AND_JUMPSHOT = 1;
	public static int DRIVE_AND_SCORE = 2;
	public static int PASS = 3;
	public static int REBOUND = 4;
	public static int BLOCKED = 5;
	public static int BLOCKED_PATH = 6;
	public static int STEAL = 7;
	public static int STOLEN = 8;

	public static string BLOCKED_NAME = "BLOCKED";
	public static string STEAL_NAME = "STEAL";
	public static string STOLEN_NAME = "STOLEN";

	private Hashtable m_nameToID;

	/// <summary>
	/// The ids are copied into the map when the single instance is built, so changing a static id
	/// afterwards leaves the map as it was.
	/// </summary>
	private ActionOutcomes() {
		m_nameToID = new Hashtable();
		m_nameToID["JUMPSHOT"] = JUMPSHOT;
		m_nameToID["DRIVE_AND_JUMPSHOT"] = DRIVE_AND_JUMPSHOT;
		m_nameToID["DRIVE_AND_SCORE"] = DRIVE_AND_SCORE;
		m_nameToID["PASS"] = PASS;
		m_nameToID["REBOUND"] = REBOUND;
		m_nameToID[BLOCKED_NAME] = BLOCKED;
		m_nameToID["BLOCKED_PATH"] = BLOCKED_PATH;
		m_nameToID[STEAL_NAME] = STEAL;
		m_nameToID[STOLEN_NAME] = STOLEN;
	}

	// The id of the outcome named p_name, -1 for an unknown name.
	public virtual int NameToID( string p_name ) {
		object id = m_nameToID[p_name];
		// A missing key makes the Hashtable return null, which becomes -1. String keys match
		// case-sensitively.
		return id == null ? -1 : (int)id;
	}

	[NonSerialized]
	private static ActionOutcomes s_instance;
	public static ActionOutcomes instance() {
		if ( null == s_instance ) s_instance = new ActionOutcomes();
		return s_instance;
	}
}
