/*
 * Base object for game entities, holding a position, scale, bounding radius, tag and type, with an
 * identifier handed out from a shared counter. Fields are set either by the int constructor or by
 * construct, which do the same work. Scaling keeps the bounding radius in step with the scale, and
 * release drops the vectors.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GameEntity : ScriptableObject {

	[NonSerialized]private static int UNDEFINED_VALUE = -1;
	[NonSerialized]private static int ID_START = 100;
	[NonSerialized]private static int s_nextID = ID_START;

	public Vector2D position2D ;
	protected Vector2D m_scale ;
	private int m_id;
	private int m_entityType;
	private bool m_isTagged ;
	public double boundingRadius ;
	public double boundingRadiusSquared ;
	public bool visible ;
	public bool isOnGround ;
	private bool eu ;

	public GameEntity ()
	{
		// The eu flag makes the default of visible = true apply once, whichever constructor runs.
		if (eu)
			return;
		visible = true;
		eu = true;
	}

	///<summary>Casting constructor. Do not directly use this! Use the construct method instead.</summary>
	public GameEntity ( int p_id )
	{
		if (!eu)
		{
			visible = true;
			eu = true;
		}
		m_entityType = UNDEFINED_VALUE;
		m_isTagged = false;
		position2D = new Vector2D(0f,0f);
		m_scale = new Vector2D(1f,1f);
		boundingRadius = 1.0;
		boundingRadiusSquared = 1.0;
		isOnGround = false;
		m_id = p_id;
	}

	public static int getNextID ()
	{ 
		// Post-increment: the first call returns 100 and the next returns 101.
		return s_nextID++;
	}

	virtual public void construct( int p_id ) 
   	{
		m_entityType = UNDEFINED_VALUE;
		m_isTagged = false;
		position2D = new Vector2D(0f,0f);
		m_scale = new Vector2D(1f,1f);
		boundingRadius = 1.0;
		boundingRadiusSquared = 1.0;
		isOnGround = false;
		m_id = p_id;
	}

	virtual public void release()
	{
		// After release, the scale methods cannot run until construct sets the vectors again.
		position2D = null;
		m_scale = null;
	}

	virtual public int id
	{
		get
		{
			return m_id;
		}
		private set
		{
			m_id = value;
		}
	}

	virtual public Vector2D scale
	{
		get
		{
			return m_scale;
		}
	}

	virtual public void scaleByScalar ( double p_scale  )
	{
		// The radius is divided by the larger current scale component and multiplied by the new
		// scale, so radius 1 at scale (1,1) scaled by 2 becomes 2, with a square of 4.
		boundingRadius *= p_scale / Mathf.Max (m_scale.x, m_scale.y) ;
		boundingRadiusSquared = boundingRadius * boundingRadius ;

		m_scale.x = ((float)(p_scale));
		m_scale.y = ((float)(p_scale));
	}

	virtual public void scaleByVector ( Vector2D p_vector  )
	{
		boundingRadius *= Mathf.Max (p_vector.x, p_vector.y) / Mathf.Max (m_scale.x, m_scale.y) ;
		boundingRadiusSquared = boundingRadius * boundingRadius ;

		m_scale.x = p_vector.x;
		m_scale.y = p_vector.y;
	}

	virtual public bool isTagged
	{
		get
		{
			return m_isTagged;
		}
		set
		{
			m_isTagged = value;
		}
	}

	virtual public int entityType
	{
		get
		{
			return m_entityType;
		}
		set
		{
			m_entityType = value;
		}
	}

	virtual public bool handleMessage ( GameMessage p_msg  ){
		return false;
	}

	virtual public void update ( double p_alpha ,   double p_gameTime  ){
	}
}
