/*
 * Plays a horizontal flip on a button in two timed halves driven from update. flip starts the
 * shrink, in which the x scale falls from 1 to near 0 over a quarter second. The midFlip callback
 * then runs with the button as its argument, the clock restarts, and the expand half brings x back
 * to 1. After that endFlip runs and the state returns to idle. render applies the current scale
 * around the rect centre.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CardFlip : UIButton 
{
	[NonSerialized]
	private static int IDLE;
	
	private int m_state;
	private float m_startTime;
	private float m_currTime;
	private float m_endTime;
	private bool m_flipping;
	private Vector2 m_scaleVector;
	private Vector2 m_vector;
	private Boo.Lang.ICallable m_midFlip;
	private Boo.Lang.ICallable m_endFlip;

    [NonSerialized]
    private static float DURATION = 0.5f;

    [NonSerialized]
    private static int SHRINK = 1;

    [NonSerialized]
    private static int EXPAND = 2;
	
	public CardFlip()
	{
		m_vector = default(Vector2);
		m_scaleVector = Vector2.one;
	}

	public override void render()
	{
		Matrix4x4 mat = GUI.matrix;
		m_vector.x = rect.x + rect.width * 0.5f;
		m_vector.y = rect.y + rect.height * 0.5f;
		
		GUIUtility.ScaleAroundPivot(m_scaleVector, m_vector);
		base.render();
		GUI.matrix = mat;
	}
	
	public override void update()
	{	
		base.update();
		if(m_flipping)
		{	
			m_currTime = Time.time - m_startTime;
			if(m_state == SHRINK)
				calculateShrink();
			else if(m_state == EXPAND)
				calculateExpand();
		}
	}
	
	private void calculateShrink()
	{	
		float scale = default(float);
		// Each half lasts half of DURATION, so 0.1 s into the shrink gives 1 - 0.1/0.25 = 0.6.
		scale = m_currTime / (DURATION * 0.5f);
		
		scale = 1 - scale;
		if(scale <= 0)
		{	
			scale = 0f;	
			
			if(null != m_midFlip)
				m_midFlip.Call(new object[] { this });
			
			// Restarting the clock lets the expand half measure its time from zero.
			m_startTime = Time.time;
			m_state = EXPAND;
		}
		
		// The small offset keeps the x scale above zero even at the midpoint.
		m_scaleVector.x = scale + 0.0001f;		
	}
	
	private void calculateExpand()
	{
		float scale = default(float);
		scale = m_currTime / (DURATION * 0.5f);	
		
		if(scale > 1)
		{	
			// Clearing the flag stops update from driving the animation after this frame.
			m_flipping = false;
			
			scale = 1f;	
			
			if(null != m_endFlip)
				m_endFlip.Call(new object[] { this });
			
			m_state = IDLE;
		}
		
		if(scale <= 0) scale = 0.00001f;
		m_scaleVector.x = scale;		
	}
	
	public virtual void flip()
	{
		m_startTime = Time.time;
		
		m_scaleVector = Vector2.one;
		
		m_endTime = m_startTime + DURATION;	
		m_flipping = true;
		m_state = SHRINK;
	}
	
	public virtual object midFlip
	{
		set
		{
			object callable = value;
			// Values that are not already Boo callables are converted through Boo's runtime
			// coercion, and one that cannot be converted fails when assigned.
			if(!(value is Boo.Lang.ICallable))
				callable = RuntimeServices.Coerce(callable, typeof(Boo.Lang.ICallable));
			m_midFlip = (Boo.Lang.ICallable)callable;
		}
	}
	
	public virtual object endFlip
	{
		set
		{
			object callable = value;
			if(!(value is Boo.Lang.ICallable))
				callable = RuntimeServices.Coerce(callable, typeof(Boo.Lang.ICallable));
			m_endFlip = (Boo.Lang.ICallable)callable;
		}
	}			
}
