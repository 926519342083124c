/*
 * Checks whether a court position lies outside the playing area: the full court is 94 by 50 and
 * the training area is its first half in x. Both checks treat the edges as inside, so only
 * strictly smaller or larger coordinates count as out.
 */
using UnityEngine;
using System;
[System.Serializable]
public class Court
{
	public Court()
	{
	}

	[NonSerialized]
	public static int COURT_WIDTH = 94;

	[NonSerialized]
	public static int COURT_HEIGHT = 50;

	[NonSerialized]
	public static int PAINT_WIDTH = 19;

	[NonSerialized]
	public static int PAINT_HEIGHT = 16;

	public static bool isOutOfBounds(Vector2D p_point)
	{
		bool result = p_point.x < 0;
		if(!result)
		{
			result = p_point.y < 0;
		}
		if(!result)
		{
			result = p_point.x > COURT_WIDTH;
		}
		if(!result)
		{
			result = p_point.y > COURT_HEIGHT;
		}
		return result;
	}

	/// <summary>
	/// Example: x = 50 is in bounds on the full court but out here, since the limit is 94 * 0.5 =
	/// 47.
	/// </summary>
	public static bool isOutOfBoundsTraining(Vector2D p_point)
	{
		bool result = p_point.x < 0;
		if(!result)
		{
			result = p_point.y < 0;
		}
		if(!result)
		{
			result = p_point.x > COURT_WIDTH * 0.5f;
		}
		if(!result)
		{
			result = p_point.y > COURT_HEIGHT;
		}
		return result;
	}
}
