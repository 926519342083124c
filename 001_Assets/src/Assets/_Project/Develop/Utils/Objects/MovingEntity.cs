/*
 * Keeps the motion state of a 2D entity: position, unit heading and its perpendicular axis,
 * velocity, mass, and limits on speed, force and turn rate. The full constructor or construct
 * fills the vectors, and release nulls them so construct can set the entity up again.
 * rotateHeadingTowardsTarget turns the heading and velocity toward a point by a capped angle per
 * call, then rebuilds the perpendicular axis.
 */
using System;
using UnityEngine;

[Serializable]
public class MovingEntity : GameEntity
{
	// 엔티티의 현재 속도.
	protected Vector2D m_velocity = null;

	// 엔티티가 정면으로 바라보는 방향을 나타내는, 정규화된 벡터.
	protected Vector2D m_heading = null;

	// 헤딩에 수직인 벡터.
	protected Vector2D m_perpendicularAxis = null;

	// 엔티티의 질량.
	protected double m_mass = 0;

	// 엔티티의 최대 속력.
	protected double m_maxSpeed = 0;

	// 이 엔티티가 적용 가능한 최대 힘.
	protected double m_maxForce = 0;

	// 이 엔티티가 한 번의 업데이트에 회전할 수 있는 최대 각도.
	protected double m_maxTurnRate = 0;

	// 목표 벡터 계산시 캐싱용.
	protected Vector2D m_targetVectorCache = null;

	public MovingEntity()
	{
	}

	/// <summary>
	/// Each entity takes a fresh id from getNextID. Position, heading and velocity are copied into
	/// new vectors, but p_scale is kept as the same object.
	/// </summary>
	public MovingEntity(Vector2D p_position, Vector2D p_heading, Vector2D p_velocity, double p_mass, double p_boundingRadius, Vector2D p_scale, double p_maxSpeed, double p_maxForce, double p_maxTurnRate)
		: base(getNextID())
	{
		position2D = new Vector2D(0, 0);
		position2D.copy(p_position);

		m_heading = new Vector2D(0, 0);
		m_heading.copy(p_heading);

		m_perpendicularAxis = m_heading.perpendicular();

		m_velocity = new Vector2D(0, 0);
		m_velocity.copy(p_velocity);

		m_mass = p_mass;
		boundingRadius = p_boundingRadius;
		boundingRadiusSquared = p_boundingRadius * p_boundingRadius;
		m_scale = p_scale;
		m_maxSpeed = p_maxSpeed;
		m_maxForce = p_maxForce;
		m_maxTurnRate = p_maxTurnRate;

		m_targetVectorCache = new Vector2D();
	}

	// 회전이 일어나는지 판단하는 임계각.
	[NonSerialized]
	protected static double FACING_ANGLE_THRESHOLD = 0.00001f;

	/// <summary>
	/// Does the same setup as the full constructor, including taking a new id, for an instance made
	/// empty or cleared by release.
	/// </summary>
	public virtual void construct(Vector2D p_position, Vector2D p_heading, Vector2D p_velocity, double p_mass, double p_boundingRadius, Vector2D p_scale, double p_maxSpeed, double p_maxForce, double p_maxTurnRate)
	{
		base.construct(getNextID());

		position2D = new Vector2D(0, 0);
		position2D.copy(p_position);

		m_heading = new Vector2D(0, 0);
		m_heading.copy(p_heading);

		m_perpendicularAxis = m_heading.perpendicular();

		m_velocity = new Vector2D(0, 0);
		m_velocity.copy(p_velocity);

		m_mass = p_mass;
		boundingRadius = p_boundingRadius;
		boundingRadiusSquared = p_boundingRadius * p_boundingRadius;
		m_scale = p_scale;
		m_maxSpeed = p_maxSpeed;
		m_maxForce = p_maxForce;
		m_maxTurnRate = p_maxTurnRate;

		m_targetVectorCache = new Vector2D();
	}

	/// <summary>
	/// After this, every vector field is null, so speed, heading and rotation calls throw until
	/// construct runs again.
	/// </summary>
	public override void release()
	{
		base.release();

		position2D = null;
		m_heading = null;
		m_velocity = null;
		m_scale = null;
		m_perpendicularAxis = null;
		m_targetVectorCache = null;
	}

	public virtual Vector2D velocity
	{
		get { return m_velocity; }
		set { m_velocity = value; }
	}

	public virtual double mass
	{
		get { return m_mass; }
	}

	public virtual Vector2D perpendicularAxis
	{
		get { return m_perpendicularAxis; }
	}

	public virtual double maxForce
	{
		get { return m_maxForce; }
		set { m_maxForce = value; }
	}

	public virtual double maxSpeed
	{
		get { return m_maxSpeed; }
	}

	public virtual double getSpeed()
	{
		return m_velocity.length;
	}

	public virtual double getSpeedSquared()
	{
		return m_velocity.lengthSquared;
	}

	public virtual Vector2D heading
	{
		get { return m_heading; }
	}

	/// <summary>
	/// A zero-length heading is only logged and changes nothing. p_heading itself is stored, not
	/// copied, so the caller and this entity share one vector, and m_perpendicularAxis must already
	/// exist.
	/// </summary>
	public virtual void setHeading(Vector2D p_heading)
	{
		if (p_heading.lengthSquared > 0)
		{
			m_heading = p_heading;
			m_perpendicularAxis.copy(m_heading);
			m_perpendicularAxis.orthogonalize();
		}
		else
			Debug.Log("[MovingEntity]: Warning, attempt to use zero-length vector (" + p_heading.x + ", " + p_heading.y + ")");
	}

	// 이 엔티티의 헤딩을 p_target 방향을 향하도록 회전한다.
	public virtual bool rotateHeadingTowardsTarget(Vector2D p_target, double p_alpha)
	{
		// Target minus position is built in the cached vector rather than in a new one.
		m_targetVectorCache.copy(p_target);

		m_targetVectorCache.x -= position2D.x;
		m_targetVectorCache.y -= position2D.y;

		Vector2D toTarget = m_targetVectorCache;
		toTarget.normalize();
		m_heading.normalize();

		double cosHeadingAngle = m_heading.dotProduct(toTarget);
		// Rounding can push the dot product of two unit vectors just past ±1, where Acos returns
		// NaN.
		if (cosHeadingAngle < -1.0f) cosHeadingAngle = -1.0f;
		if (cosHeadingAngle > 1.0f) cosHeadingAngle = 1.0f;

		double headingAngle = Mathf.Acos((float)cosHeadingAngle);
		// Acos gives 0 to π, so a gap below the threshold counts as already facing, and the method
		// returns true without turning.
		if (headingAngle < FACING_ANGLE_THRESHOLD)
			return true;

		// Example: a 0.5 rad gap with m_maxTurnRate 0.1 and p_alpha 0.5 turns 0.1 × 0.5 = 0.05 rad
		// this call.
		if (headingAngle > m_maxTurnRate) headingAngle = m_maxTurnRate;
		else if (headingAngle < -m_maxTurnRate) headingAngle = -m_maxTurnRate;

		headingAngle *= p_alpha;

		// The angle is multiplied by the result of m_heading.sign(toTarget) before cos and sin are
		// taken, which sets the turn direction.
		double sign = m_heading.sign(toTarget);
		double cosAngle = Mathf.Cos((float)(headingAngle * sign));
		double sinAngle = Mathf.Sin((float)(headingAngle * sign));

		// This is a 2D rotation. The new x is held in a local because the new y still needs the
		// old x.
		double newHeadingX = m_heading.x * cosAngle - m_heading.y * sinAngle;
		m_heading.y = (float)(m_heading.x * sinAngle + m_heading.y * cosAngle);
		m_heading.x = (float)newHeadingX;

		m_heading.normalize();

		// 엔진을 킨 채로 방향 전환을 하는 것은 드물지만, 그렇게 하지 않는다는 보장도 없으므로 m_velocity도 회전시킨다.
		double newVelocityX = m_velocity.x * cosAngle - m_velocity.y * sinAngle;
		m_velocity.y = (float)(m_velocity.x * sinAngle + m_velocity.y * cosAngle);
		m_velocity.x = (float)newVelocityX;

		// m_heading 벡터가 변경됐으므로 새로운 수직축을 갱신해야 한다.
		m_perpendicularAxis.copy(m_heading);
		m_perpendicularAxis.orthogonalize();

		return false;
	}

	public virtual double maxTurnRate
	{
		get { return m_maxTurnRate; }
		set { m_maxTurnRate = value; }
	}
}
