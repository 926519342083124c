/*
 * Turns a finger swipe, collected point by point, into a choice among candidate arrows. Callers
 * clear the points and add each touch position as it comes in. While the finger moves they may
 * call parseCurrentSwipe to update each arrow's confidence and fill. At the end, checkSwipeGesture
 * runs the same parse and picks an arrow. Only the first and last points matter: the swipe is
 * their difference, compared with each arrow's direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GestureParser
{
	[NonSerialized]
	private static float MIN_SWIPE_LENGTH = 30;
	[NonSerialized]
	private static float FULL_SWIPE_LENGTH = 120;
	[NonSerialized]
	private static float MIN_CONFIDENCE = 0.8f;

	private Court3D m_court;
	private List<Vector2> m_points;

	public GestureParser(Court3D p_court)
	{
		m_court = p_court;
		m_points = new List<Vector2>();
	}

	public virtual void clearPoints()
	{
		m_points.Clear();
	}

	public virtual void addPoint(Vector2 p_point)
	{
		m_points.Add(p_point);
	}

	// Fills each candidate arrow as far as the swipe so far goes its way.
	public virtual void parseCurrentSwipe(List<GestureArrow> p_candidates)
	{
		if (m_points.Count < 2)
			return;
		Vector2 swipe = m_points[m_points.Count - 1] - m_points[0];
		float length = swipe.magnitude;
		if (length <= 0)
			return;
		foreach (GestureArrow arrow in p_candidates)
		{
			arrow.confidence = confidenceFor(arrow, swipe, length);
			// Example: with XFactor 1, a 60-unit swipe gives 60 / 120 = 0.5, and a 150-unit swipe
			// is capped at 1.
			arrow.percentBeforeConfidence = Mathf.Min(1, length / (FULL_SWIPE_LENGTH * UIElement.XFactor));
			arrow.percent = arrow.percentBeforeConfidence * arrow.confidence;
		}
	}

	// The arrow the finished swipe chose, or null.
	public virtual GestureArrow checkSwipeGesture(List<GestureArrow> p_candidates)
	{
		parseCurrentSwipe(p_candidates);
		if (m_points.Count < 2)
			return null;
		Vector2 swipe = m_points[m_points.Count - 1] - m_points[0];
		// The length check comes after the parse, so arrows still show their fill for a swipe too
		// short to count.
		if (swipe.magnitude < MIN_SWIPE_LENGTH * UIElement.XFactor)
			return null;
		GestureArrow chosen = null;
		foreach (GestureArrow arrow in p_candidates)
		{
			// The comparison is strictly greater, so on a tie the arrow listed first wins.
			if (arrow.confidence >= MIN_CONFIDENCE && (chosen == null || arrow.confidence > chosen.confidence))
				chosen = arrow;
		}
		return chosen;
	}

	// Cosine between the swipe and the arrow's screen direction (its angle, clockwise degrees), 0 if opposed.
	private float confidenceFor(GestureArrow p_arrow, Vector2 p_swipe, float p_length)
	{
		float radians = p_arrow.getAngleToTarget() * Mathf.Deg2Rad;
		// Dot product of the unit direction (cos, sin) with the swipe, divided by the swipe's
		// length. A swipe straight along the direction gives 1, and a perpendicular one gives 0.
		float cos = (Mathf.Cos(radians) * p_swipe.x + Mathf.Sin(radians) * p_swipe.y) / p_length;
		return Mathf.Max(0, cos);
	}
}
