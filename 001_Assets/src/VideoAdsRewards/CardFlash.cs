/*
 * Draws a colour image scaled around the centre of its own rect. On each update the base class's
 * m_scale is copied into both axes, and flip resets the scale vector and timing fields.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CardFlash : UIColorImage 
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

    [NonSerialized]
    private static float DURATION = 0.5f;

    [NonSerialized]
    private static int SHRINK = 1;

    [NonSerialized]
    private static int EXPAND = 2;
	
	public CardFlash()
	{
		m_vector = default(Vector2);
		m_scaleVector = Vector2.one;
	}

	public override void render()
	{
		Matrix4x4 mat = GUI.matrix;
		m_vector.x = rect.x + rect.width * 0.5f;
		m_vector.y = rect.y + rect.height * 0.5f;
		
		// The scale is applied through GUI.matrix, and the saved matrix is restored after drawing
		// so later controls are not scaled.
		GUIUtility.ScaleAroundPivot(m_scaleVector, m_vector);
		base.render();
		GUI.matrix = mat;
	}
	
	public override void update()
	{	
		base.update();
		
		// Both axes are overwritten from m_scale on every update.
		m_scaleVector.x = m_scale;
		m_scaleVector.y = m_scale;
	}
	
	public virtual void flip()
	{
		m_startTime = Time.time;
		
		m_scaleVector = Vector2.zero;
		
		m_endTime = m_startTime + DURATION;	
		m_flipping = true;
		m_state = SHRINK;
	}
	
	
	public override float scale
	{
		set { m_scale = value; }
	}
	
}
