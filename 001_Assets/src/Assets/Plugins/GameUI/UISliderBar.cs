/*
 * A slider track image with a draggable child slider and a swipe area on top. Clicks jump the
 * slider and drags move it by the drag delta, both clamped so the slider's centre stays on the
 * track. When the swipe fails or the mouse is released, the slider snaps to the nearest point from
 * the JSON slidePoints list, records its index and calls every registered snap callback with this
 * slider. snapToDrawPoint positions the slider by index without calling back.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UISliderBar : UIImage
{

	private UIContainer m_slider;
	private UISwipeArea m_swipeArea;
	private UnityScript.Lang.Array m_slidePoints;
	private System.Int32 m_currIndex;
	private UnityScript.Lang.Array m_callbacks;

	/// <summary>
	/// Adapts a C# delegate to the ICallable form the swipe area takes; the first argument must be
	/// a Vector2.
	/// </summary>
	private class Vector2Callable : Boo.Lang.ICallable
	{
		private System.Action<Vector2> m_action;

		public Vector2Callable(System.Action<Vector2> p_action)
		{
			m_action = p_action;
		}

		public object Call(object[] p_args)
		{
			m_action((Vector2)p_args[0]);
			return null;
		}
	}

	/// <summary>
	/// Adapter for callbacks whose arguments are ignored.
	/// </summary>
	private class VoidCallable : Boo.Lang.ICallable
	{
		private System.Action m_action;

		public VoidCallable(System.Action p_action)
		{
			m_action = p_action;
		}

		public object Call(object[] p_args)
		{
			m_action();
			return null;
		}
	}

	public UISliderBar ()
	{
		m_callbacks = new UnityScript.Lang.Array();
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON (p_obj, p_isChild);
		
		if (null != p_obj["slidePoints"])
		{
			// slidePoints is a list of objects with integer x and y, parsed into Vector2 values in
			// order.
			UnityScript.Lang.Array slidePoints = (UnityScript.Lang.Array)(System.Array)((System.Collections.ArrayList)p_obj["slidePoints"]).ToArray();
			
			m_slidePoints = new UnityScript.Lang.Array();
			for (System.Int32 i = 0; i < slidePoints.length; i++)
			{
				System.Collections.Hashtable spObj = slidePoints[i] as System.Collections.Hashtable;
				Vector2 sp = new Vector2(UnityScript.Lang.UnityBuiltins.parseInt(spObj["x"].ToString()), UnityScript.Lang.UnityBuiltins.parseInt(spObj["y"].ToString()));
				m_slidePoints.push(( sp ));
			}
		}
		
		m_slider = UIContainer.createUI(p_obj["slider"] as System.Collections.Hashtable, true);
		addElement(m_slider);
		refreshPosition();
		
		
		System.Collections.Hashtable swipeAreaObj = p_obj["swipeArea"] as System.Collections.Hashtable;
		
		m_swipeArea = new UISwipeArea();
		m_swipeArea.fromJSON(swipeAreaObj, true);
		
		addElement(m_swipeArea);
		
		// Click and drag move the slider freely, while failure and mouse-up snap it, so a finished
		// gesture ends on a slide point when the list exists.
		m_swipeArea.addClickCallback(new Vector2Callable(snapToClick));
		m_swipeArea.addDragCallback(new Vector2Callable(snapToPosition));
		m_swipeArea.addFailCallback(new VoidCallable(snapToSlidePoints));
		m_swipeArea.addMouseUpCallback(new VoidCallable(snapToSlidePoints));
	}
	
	private void snapToClick(UnityEngine.Vector2 p_pos)
	{
		// The screen position is divided by XFactor to get unscaled units.
		float x = p_pos.x/UIElement.XFactor;
		
		m_slider.x = x - m_slider.width;
		
		boundSlider();
	}
	
	private void snapToPosition(UnityEngine.Vector2 p_delta)
	{
		float dx = p_delta.x/UIElement.XFactor;
		
		m_slider.x = m_slider.x + dx;
		
		boundSlider();
	}

	private void boundSlider()
	{
		// Keeps the slider centre between 0 and the track width. Example: a track of 200 and a
		// slider of 20 allow x from -10 to 190.
		float left = -m_slider.width*0.5f;
		float right = width - m_slider.width*0.5f;
		if (m_slider.x <= left)
			m_slider.x = left;
		else if (m_slider.x >= right)
			m_slider.x = right;
	}
	
	private void snapToSlidePoints()
	{
		if (null == m_slidePoints)
			return;
		
		// Distance is measured from the slider centre on both axes, so a point's y also counts.
		Vector2 currPos = new Vector2(m_slider.x + m_slider.width*0.5f, m_slider.y + m_slider.height*0.5f);
		
		System.Int32 index = default(System.Int32), i = default(System.Int32);
		// Points 100000 or more away are never picked; if none is closer, index 0 is used.
		System.Single minDist = 100000;
		
		for (i = 0; i < m_slidePoints.length; i++)
		{
			Vector2 sp = (Vector2)m_slidePoints[i];
			System.Single dist = Vector2.Distance(currPos, sp);
			if (dist < minDist)
			{
				index = i;
				minDist = dist;
			}
		}
		
		m_currIndex = index;
		
		Vector2 point = (Vector2)m_slidePoints[index];
		System.Single xx = (point.x - m_slider.width*0.5f);
		// Centres the slider horizontally on the point and leaves y unchanged.
		m_slider.x = (point.x - m_slider.width*0.5f);
		
		onSnap();
	}
	
	public virtual void snapToDrawPoint(System.Int32 p_point)
	{
		// Out-of-range indexes and a missing list are ignored, and no snap callbacks fire here.
		if (m_slidePoints == null || p_point < 0 || p_point >= m_slidePoints.length)
		 return;
		
		Vector2 point = (Vector2)m_slidePoints[p_point];
		System.Single x = (point.x - m_slider.width*0.5f);
		m_slider.x = (point.x - m_slider.width*0.5f);
		
		m_currIndex = p_point;
	}

	private void onSnap()
	{
		for (System.Int32 i = 0; i < m_callbacks.length; i++)
		{
			Boo.Lang.ICallable f = m_callbacks[i] as Boo.Lang.ICallable;
			// Each callback receives this slider, so it can read currIndex.
			f.Call(new System.Object[]{( this )});
		}
	}
	
	public virtual void addSnapCallback(Boo.Lang.ICallable p_function)
	{
		m_callbacks.push(( p_function ));
	}

	public virtual System.Int32 currIndex {
        get
		{
			return m_currIndex;
		}
	}
}
