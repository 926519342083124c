/*
 * Steers a background container through four offset points around an origin, in a repeating cycle.
 * updateStep turns the heading toward the current target by a small capped angle, moves the
 * background along that heading, and picks the next target once within 0.5 units. The constructor
 * loads the NavBackground layout and shifts x by s_fixedX scaled by s_screenXFactor; update only
 * forwards to the base class.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

//##########################//
//--- Class Declaration ---//
//##########################//
[System.Serializable]
public class MovingBackground : UIContainer
{


//=================================
//  PrivateVariables
//=================================
#pragma warning disable 0414, 0649, 0169
	private	UnityScript.Lang.Array	m_moveTargets;
	private	int						m_targetIndex;
	private	float					m_originX;
	private	float					m_originY;
	private	UIContainer				m_background;
	private	float					m_targetX;
	private	float					m_targetY;
	private	float					m_startX;
	private	float					m_startY;
	private	float					m_distX;
	private	float					m_distY;
	private	float					m_movingTime;
	private	float					MOVE_DIST;
	private	float					m_waitTime;
	private	Vector2D				m_heading;
	private	Vector2D				m_perpendicularAxis;
	private	Vector2D				m_target;
	private	Vector2D				m_targetDirection;
	private	bool					m_moving;



//==============================
//  Constructor
//==============================
	public MovingBackground(bool p_init) : base(p_init)
	{
		var z					= this;
		// Four (x, y) factor pairs read two at a time: (-0.5,-0.5), (0.5,0.5), (0.5,-0.5),
		// (-0.5,0.5).
		m_moveTargets			= new UnityScript.Lang.Array(-0.5f, -0.5f, 0.5f, 0.5f, 0.5f, -0.5f, -0.5f, 0.5f);
		MOVE_DIST				= 25f;
		m_waitTime				= 10.5f;
		m_moving				= true;

		parseFile("UIData/NavBackground");
		z._setupLocal();
		x					= x + UIElement.s_fixedX / UIElement.s_screenXFactor;
	}


	[System.NonSerialized]
	static private double TURN_ANGLE		= 0.0005f;
	[System.NonSerialized]
	static private double UPDATE_TIME	= 0.000285f;
	[System.NonSerialized]
	static private double MOVE_SPEED		= 0.001f;

	virtual public void start() { m_moving = true; return; }
	virtual public void stop() { m_moving = false; return; }

	virtual public void switchBackground()
	{
		var bg = getView("background") as UIImage;
	}

	private void setFirstLocation()
	{
		m_startX				= m_targetX;
		m_startY				= m_targetY;
		m_background.x			= m_targetX;
		m_background.y			= m_targetY;
		return;
	}

	private void _setupLocal()
	{
		return;
	}

	public override void update()
	{
		base.update();
		return;
	}

	private void updateStep(double p_alpha)
	{
		var z = this;
			
		z.updateHeading(p_alpha);

		// Movement is heading times MOVE_SPEED times p_alpha; both turning and movement scale with
		// p_alpha.
		var moveX = m_heading.x * MOVE_SPEED * p_alpha;
		var moveY = m_heading.y * MOVE_SPEED * p_alpha;

		m_startX = (float)(m_startX + moveX);
		m_startY = (float)(m_startY + moveY);

		m_background.x = m_startX;
		m_background.y = m_startY;
		if (z.atTarget()) {
			z.getNewTarget();
		}
		return;
	}

	private bool atTarget()
	{
		var distX				= m_target.x - m_startX;
		var distY				= m_target.y - m_startY;
		var distLen				= (float)System.Math.Sqrt( (float)((distX * distX) + (distY * distY)) );

		// A target counts as reached within 0.5 units, measured from m_target to m_startX and
		// m_startY.
		return distLen < 0.5f ? true : false;
	}

	private void updateHeading(double p_alpha)
	{
		Vector2D _dy			= m_targetDirection;
		m_targetDirection.x		= m_target.x;
		m_targetDirection.y		= m_target.y;
		m_targetDirection.x		= m_targetDirection.x - m_startX;
		m_targetDirection.y		= m_targetDirection.y - m_startY;
		m_targetDirection.normalize();

		m_heading.normalize();
		var angleDot			= m_heading.dotProduct(_dy);

		// Clamped into [-1, 1] so Acos never receives a value outside its domain from rounding.
		if(angleDot<-1f)angleDot=-1f;if(angleDot>1f)angleDot=1f;

		var angle				= (double)System.Math.Acos((float)angleDot);

		// Limit angle to turn
		if ( angle > TURN_ANGLE )		angle = TURN_ANGLE;
		else if ( angle < -TURN_ANGLE ) angle = -TURN_ANGLE;
		
		// Scale angle to turn by delta time
		angle					= angle * p_alpha;
		
		// Determine if angle is found on positive or negative side
		var sign				= m_heading.sign(_dy);
		
		var cos					= (double)System.Math.Cos((float)(angle * sign));
		var sin					= (double)System.Math.Sin((float)(angle * sign));

		// The old x is cached because m_heading.x is overwritten before the y term of the 2D
		// rotation uses it.
		var headingX			= m_heading.x;
		m_heading.x				= (float)(headingX * cos - m_heading.y * sin);
		m_heading.y				= (float)(headingX * sin + m_heading.y * cos);
		
		// Ensure normalized heading
		m_heading.normalize();
		
		// Restore perpendicular axis, placing it on the left of the heading length
		m_perpendicularAxis.copy(m_heading);
		m_perpendicularAxis.orthogonalize();
	}

	private void getNewTarget()
	{
		m_startX				= m_background.x;
		m_startY				= m_background.y;
		m_movingTime = Time.time;
		var xFactor				= RuntimeServices.UnboxSingle(m_moveTargets[m_targetIndex]);
		var yFactor				= RuntimeServices.UnboxSingle(m_moveTargets[m_targetIndex + 1]);
		// Example: index 0 gives factors -0.5 and -0.5, so m_target becomes (-12.5, -12.5).
		// m_targetX becomes m_originX - 12.5 * XFactor, and Y likewise.
		m_targetX				= m_originX + xFactor * MOVE_DIST * UIElement.XFactor;
		m_targetY				= m_originY + yFactor * MOVE_DIST * UIElement.YFactor;
		m_target.x				= xFactor * MOVE_DIST;
		m_target.y				= yFactor * MOVE_DIST;
		m_distX					= m_targetX - m_startX;
		m_distY					= m_targetY - m_startY;


		// The index steps 0, 2, 4, 6 and then wraps to 0, since 6 + 2 reaches the array length of
		// 8.
		if (m_targetIndex + 2 >= m_moveTargets.length ) m_targetIndex = 0;
		else m_targetIndex = m_targetIndex + 2;
	}
}
