using UnityEngine;

[System.Serializable]
public class Vector2D
{
	public static Vector2D ORIGIN = new Vector2D(0, 0);

	public float x;
	public float y;

	public Vector2D()
	{
	}

	public Vector2D(float p_x, float p_y)
	{
		x = p_x;
		y = p_y;
	}

	public static void initializeGlobal()
	{
		ORIGIN = new Vector2D(0, 0);
	}

	public static float distance(Vector2D p_a, Vector2D p_b)
	{
		return Mathf.Sqrt(distanceSquared(p_a, p_b));
	}

	public static float distanceSquared(Vector2D p_a, Vector2D p_b)
	{
		float dx = p_a.x - p_b.x;
		float dy = p_a.y - p_b.y;
		return dx * dx + dy * dy;
	}

	public virtual float length
	{
		get { return Mathf.Sqrt(x * x + y * y); }
	}

	public virtual float lengthSquared
	{
		get { return x * x + y * y; }
	}

	public virtual void copy(Vector2D p_v)
	{
		x = p_v.x;
		y = p_v.y;
	}

	public virtual void zero()
	{
		x = 0;
		y = 0;
	}

	public virtual void incrementBy(Vector2D p_v)
	{
		x += p_v.x;
		y += p_v.y;
	}

	public virtual void decrementBy(Vector2D p_v)
	{
		x -= p_v.x;
		y -= p_v.y;
	}

	public virtual void scaleBy(float p_s)
	{
		x *= p_s;
		y *= p_s;
	}

	public virtual void negate()
	{
		x = -x;
		y = -y;
	}

	// Makes this a unit vector; a zero vector stays zero.
	public virtual void normalize()
	{
		float len = length;
		if (len > 0)
		{
			x /= len;
			y /= len;
		}
	}

	// Shortens this vector to p_max if it is longer.
	public virtual void truncate(float p_max)
	{
		if (lengthSquared > p_max * p_max)
		{
			normalize();
			scaleBy(p_max);
		}
	}

	// Rotates this vector counterclockwise by p_angle radians.
	public virtual void rotate(float p_angle)
	{
		float cos = Mathf.Cos(p_angle);
		float sin = Mathf.Sin(p_angle);
		float newX = x * cos - y * sin;
		y = x * sin + y * cos;
		x = newX;
	}

	// This vector's perpendicular (a quarter turn counterclockwise), as a new vector.
	public virtual Vector2D perpendicular()
	{
		return new Vector2D(-y, x);
	}

	// Turns this vector into its perpendicular (rotated a quarter turn counterclockwise).
	public virtual void orthogonalize()
	{
		float newX = -y;
		y = x;
		x = newX;
	}

	public virtual Vector2D subtract(Vector2D p_v)
	{
		return new Vector2D(x - p_v.x, y - p_v.y);
	}

	public virtual float dotProduct(Vector2D p_v)
	{
		return x * p_v.x + y * p_v.y;
	}

	// z of the 3D cross product: positive when p_v lies counterclockwise of this vector.
	public virtual float crossProduct(Vector2D p_v)
	{
		return x * p_v.y - y * p_v.x;
	}

	// 1 when p_v lies counterclockwise of this vector, -1 when clockwise.
	public virtual int sign(Vector2D p_v)
	{
		if (y * p_v.x > x * p_v.y)
			return -1;
		return 1;
	}

	public virtual float distanceTo(Vector2D p_v)
	{
		return distance(this, p_v);
	}

	public virtual float distanceSquaredTo(Vector2D p_v)
	{
		return distanceSquared(this, p_v);
	}

	public virtual bool equals(Vector2D p_v)
	{
		return x == p_v.x && y == p_v.y;
	}

	// True when each component differs from p_v's by less than p_tolerance.
	public virtual bool nearEquals(Vector2D p_v, float p_tolerance)
	{
		return Mathf.Abs(x - p_v.x) < p_tolerance && Mathf.Abs(y - p_v.y) < p_tolerance;
	}
}
