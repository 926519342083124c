/*
 * Turns left-button mouse input inside this container's rect into swipe gestures and hands them to
 * lists of registered callbacks. On each update the children are drawn inside a GUI group, and
 * then Event.current is read. MouseDown records the start position and fires the click callbacks.
 * MouseDrag measures velocity along one axis and fires the drag callbacks. MouseUp fires either
 * the swipe or the fail callbacks. After a release with velocity left over, the fling callbacks
 * get a decaying offset on each update. Static fields shared by all instances track which area
 * owns the current press, so only that area reacts to drag and release.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UISwipeArea : UIContainer
{
	#region Fields
		/// <summary>
		/// Smallest movement along the axis, in pixels, between two drag events that counts as
		/// swiping; initialised from MIN_DELTA.
		/// </summary>
		private float m_delta;
		private Array m_dragCallbacks;
		private Array m_callbacks;
		private Array m_failCallbacks;
		private Array m_flingCallbacks;
		private Array m_clickCallbacks;
		private Array m_mouseupCallbacks;
		
		float m_maxVelocity;
		
		[NonSerialized]
		private static double MIN_DELTA = 10;
		[NonSerialized]
		private static float UP_DELAY = 0.5f;
		
		[NonSerialized]
		private static UIButton s_dummyButton;
		/// <summary>
		/// The area that took the last MouseDown; it is cleared on release, or when that area is no
		/// longer visible.
		/// </summary>
		[NonSerialized]
		public static UISwipeArea s_lastLayer;
		[NonSerialized]
		private static Vector2 s_lastPosition;
		[NonSerialized]
		private static Vector2 s_startPosition;
		private bool m_sliding;
		private float m_lastTime;
		private float m_velocity;
		private float m_friction;
		private double m_time;
		private bool m_isVertical;
	#endregion
	
	public UISwipeArea() : base(true)
	{		
		m_dragCallbacks = new Array();
		m_callbacks = new Array();
		m_failCallbacks = new Array();
		m_flingCallbacks = new Array();
		m_clickCallbacks = new Array();
		m_mouseupCallbacks = new Array();
		
		m_maxVelocity = 10f;
		
		// Each fling step multiplies the velocity by this factor. A velocity of 1000 drops below
		// 0.001 after roughly 177 updates.
		m_friction = 0.925f;
		m_delta = (float)MIN_DELTA;
		m_time = Time.time;
	}
	
	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		
		if(null != p_obj["vertical"])
			m_isVertical = Boolean.Parse(p_obj["vertical"].ToString());
	}
	
	public override void update()
	{
		GUI.BeginGroup(rect);
		base.update();
		GUI.EndGroup();
		
		Event e = Event.current;
		
		// A hidden area that still owns the press gives up ownership, so the next press can be
		// claimed elsewhere.
		if(!visible && object.Equals(s_lastLayer, this))
		{
			s_lastLayer = null;
		}
		else if(null == e)
		{
			return;
		}
		else
		{
			Vector2 position = e.mousePosition;
			Vector2 deltaVec = (position - s_lastPosition);
			float t = Time.time;
			float deltaTime = (float)(t - m_time);
			// The clamp keeps the velocity division on a later line from dividing by zero when two
			// events share a timestamp.
			if(deltaTime < 0.001f)
				deltaTime = 0.001f;
			
			int i;
			ICallable function = null;
			
			float delta;
			if(e.button == 0 && e.isMouse && rect.Contains(position))
			{
				if(EventType.MouseDown == e.type)
				{
					s_lastLayer = this;
					s_lastPosition = position;
					s_startPosition = position;
					m_velocity = 0;
					m_sliding = false;
					
					m_time = Time.time;
					
					for(i = 0; i < m_clickCallbacks.length; ++i)
					{
						function = m_clickCallbacks[i] as ICallable;
						function.Call(new object[] { position - new Vector2(m_rect.x, m_rect.y) });
					}
				}
				else if(EventType.MouseUp == e.type && object.Equals(s_lastLayer, this))
				{
					// A release more than UP_DELAY (0.5 s) after the last drag zeroes the
					// velocity. Holding still before letting go therefore ends in the fail
					// callbacks instead of a swipe.
					if(!(t < m_lastTime + UP_DELAY))
						m_velocity = 0;
					
					for(i = 0; i < m_mouseupCallbacks.length; ++i)
					{
						function = m_mouseupCallbacks[i] as ICallable;
						function.Call(new object[0]);
					}
					
					s_lastLayer = null;
					if(object.Equals(s_dummyButton, UIButton.s_currButton))
						UIButton.s_currButton = null;
					
					if(Mathf.Abs(m_velocity) <= 0)
					{
						for(i = 0; i < m_failCallbacks.length; ++i)
						{
							function = m_failCallbacks[i] as ICallable;
							function.Call(new object[] { deltaVec });
						}
					}
					else
					{
						for(i = 0; i < m_callbacks.length; ++i)
						{
							function = m_callbacks[i] as ICallable;
							function.Call(new object[] { position - s_startPosition });
						}
					}
					// Fling steps in the block after this one still run only while the velocity is
					// nonzero.
					m_sliding = true;
				}
				
				if(EventType.MouseDrag == e.type && object.Equals(s_lastLayer, this))
				{
					m_lastTime = t;
					m_time = t;
					s_lastPosition = position;
					
					delta = m_isVertical ? deltaVec.y : deltaVec.x;
					// For example, in horizontal mode a drag of 25 px, 0.05 s after the previous
					// event, exceeds 10 and sets the velocity to 500 px/s. A 5 px drag leaves the
					// earlier velocity untouched.
					if(Mathf.Abs(delta) > m_delta)
					{
						// Marks the current button slot as taken by this swipe. Release clears it
						// only if it still holds this marker.
						UIButton.s_currButton = s_dummyButton;
						m_velocity = delta / deltaTime;
					}
					
	                for(i = 0; i < m_dragCallbacks.length; ++i)
					{
						function = m_dragCallbacks[i] as ICallable;
						function.Call(new object[] { deltaVec });
					}
				}
			}
			else if(object.Equals(s_lastLayer, this) && EventType.MouseUp == e.type)
			{
				deltaVec = position - s_startPosition;
				
				s_lastLayer = null;
				UIButton.s_currButton = null;
				for(i = 0; i < m_failCallbacks.length; ++i)
				{
					function = m_failCallbacks[i] as ICallable;
					function.Call(new object[] { deltaVec });
				}
			}
			
			if(Mathf.Abs(m_velocity) > 0 && m_sliding)
			{
				for(i = 0; i < m_flingCallbacks.length; ++i)
				{
					function = m_flingCallbacks[i] as ICallable;
					// Velocity times frame time gives each fling callback the distance to move in
					// this frame.
					function.Call(new object[] { m_velocity*Time.deltaTime });
				}
				
				m_velocity *= m_friction;
				if(Mathf.Abs(m_velocity) < 0.001f)
				{
					m_velocity = 0;
					m_sliding = false;
				}
			}
		}
	}
	
	public override void render()
	{
		GUI.BeginGroup(rect);
		base.render();
		GUI.EndGroup();
	}
	
	public override void dispose()
	{
		m_dragCallbacks.Clear();
		m_dragCallbacks = null;
		m_callbacks.Clear();
		m_callbacks = null;
		m_failCallbacks.Clear();
		m_failCallbacks = null;
		m_flingCallbacks.Clear();
		m_flingCallbacks = null;
		base.dispose();
	}
	
	public virtual void removeCallback()
	{
		m_dragCallbacks.Clear();
		m_callbacks.Clear();
		m_failCallbacks.Clear();
		m_flingCallbacks.Clear();
		m_clickCallbacks.Clear();
		m_mouseupCallbacks.Clear();
	}
	
	public virtual void addDragCallback(ICallable p_function)
	{
		m_dragCallbacks.push(p_function);
	}
	
	public virtual void addSwipeCallback(ICallable p_function)
	{
		m_callbacks.push(p_function);
	}
	
	public virtual void addFailCallback(ICallable p_function)
	{
		m_failCallbacks.push(p_function);
	}
	
	public virtual void addFlingCallback(ICallable p_function)
	{
		m_flingCallbacks.push(p_function);
	}
	
	public virtual void addClickCallback(ICallable p_function)
	{
		m_clickCallbacks.push(p_function);
	}
	
	public virtual void addMouseUpCallback(ICallable p_function)
	{
		m_mouseupCallbacks.push(p_function);
	}
	
	public virtual float delta {
		get { return m_delta; }
	}
	
	public virtual object friction {
		// Accepts a boxed value and unboxes it to a float through the Boo runtime.
		set { m_friction = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(value); }
	}
	
	public virtual object isVertical
	{
		set { m_isVertical = System.Convert.ToBoolean(value); }
	}
}
