/*
 * Holds debug display settings and log storage. Each instance has a name-display flag, an
 * attribute string, a visibility flag and its own log array, while static fields hold the global
 * visibility switches, a shared log array and a shared action log list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class DebugData
{
	public bool showName;

	public string attributesString;

	public bool visible;

	public UnityScript.Lang.Array logData;

	[NonSerialized]
	public static bool globalVisible = false;

	[NonSerialized]
	public static UnityScript.Lang.Array globalLogData = new UnityScript.Lang.Array();

	[NonSerialized]
	public static List<string> globalActionLogData = new List<string>();

	[NonSerialized]
	public static bool actionVisible = true;

	/// <summary>
	/// A new instance starts visible, with an empty attribute string and an empty log.
	/// </summary>
	public DebugData()
	{
		attributesString = string.Empty;
		visible = true;
		logData = new UnityScript.Lang.Array();
	}

	public virtual void log(string p_string)
	{
	}

	public static void logGlobal(string p_string)
	{
	}

	public static void logAction(int p_phase, string p_string)
	{
	}
}
