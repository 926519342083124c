/*
 * Holds process-wide tuning values and debug switches as static fields, so any code can read or
 * change them at run time and every reader sees the same value; there is no instance state, and
 * the empty constructor adds nothing.
 */
using UnityEngine;

[System.Serializable]
public class TestValues {
	[System.NonSerialized]
	public static double s_lagTime = 0;
	[System.NonSerialized]
	public static bool s_instantMove = false;
	[System.NonSerialized]
	public static bool s_infiniteDecisionPoint = false;
	[System.NonSerialized]
	public static bool s_normalTime = false; // Toggle if animations play at normal speed (1) or with specific alpha times (0)
	[System.NonSerialized]
	public static bool s_showDebug = false;
	[System.NonSerialized]
	public static bool s_shoot = false;
	
	// Offense
	[System.NonSerialized]
	public static double s_cheatingPercentage = 0.22f;
	/// <summary>
	/// Left uninitialised, so it starts at 0.
	/// </summary>
	[System.NonSerialized]
	public static double s_animIdle;
	[System.NonSerialized]
	public static double s_guardLookPercentage = 0.071f;
	[System.NonSerialized]
	public static double s_guardDistance = 3;
	[System.NonSerialized]
	public static double s_guardDistanceMin = 0.5f;
	[System.NonSerialized]
	public static double s_cheatFromOffset = 0.11f;
	[System.NonSerialized]
	public static double s_animIn = 8;
	[System.NonSerialized]
	public static double s_animOut = 8;
	[System.NonSerialized]
	public static double s_animWait = 30; // used as a multiplier, shouldn't be at 0
	[System.NonSerialized]
	public static double s_animHeight = 15;
	
	// Eff
	[System.NonSerialized]
	public static float s_feedbackSize = 0.5f;
	[System.NonSerialized]
	public static int s_numFeedbacks = 8;
	
	// OffenseFeedbacks
	[System.NonSerialized]
	public static float s_feedbackScale = 1.75f;
	[System.NonSerialized]
	public static float s_feedbackExplosion = 0.8f;
	
	public TestValues() {
	}
}
