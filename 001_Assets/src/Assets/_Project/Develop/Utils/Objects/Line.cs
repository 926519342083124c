using UnityEngine;

[System.Serializable]
public class Line
{
	public Vector2D p1;
	public Vector2D p2;

	public Line(Vector2D p_p1, Vector2D p_p2)
	{
		p1 = p_p1;
		p2 = p_p2;
	}

	public virtual double perpendicularDistanceToPoint(Vector2D p_point)
	{
		return perpendicularDistanceToPoint(p_point, null);
	}

	// Distance from p_point to the segment along the perpendicular, or -1 when the perpendicular
	// falls outside the segment. The foot of the perpendicular is stored in p_foot if given.
	public virtual double perpendicularDistanceToPoint(Vector2D p_point, Vector2D p_foot)
	{
		double dx = p2.x - p1.x;
		double dy = p2.y - p1.y;
		double lengthSquared = dx * dx + dy * dy;
		if (lengthSquared == 0)
			return -1;

		double t = ((p_point.x - p1.x) * dx + (p_point.y - p1.y) * dy) / lengthSquared;
		double footX = p1.x + t * dx;
		double footY = p1.y + t * dy;
		if (p_foot != null)
		{
			p_foot.x = (float)footX;
			p_foot.y = (float)footY;
		}
		if (t < 0 || t > 1)
			return -1;

		double ex = p_point.x - footX;
		double ey = p_point.y - footY;
		return Mathf.Sqrt((float)(ex * ex + ey * ey));
	}
}
