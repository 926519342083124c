/*
 * A scroll view whose content height is measured once in fromJSON by walking every descendant.
 * Besides the GUI scroll view, it also scrolls on mouse drag. update arms dragging on a left press
 * inside the rect, moves the scroll position by the drag's y delta and disarms on any mouse-up.
 * render passes the position to drawScrollView and keeps what it returns.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UIScrollView : UIContainer
{
	private Rect m_viewRect;
	private Vector2 m_scrollPos;
	private bool m_selected;

	public UIScrollView () : base(true)
	{
		m_scrollPos = Vector2.zero;
	}
	
	public override void render()
	{
		if (visible)
			m_scrollPos = UIElement.drawScrollView(rect, m_scrollPos, new Rect(rect.x, rect.y, rect.width*0.8f, m_viewRect.height*1), this);
	}

	public override void update()
	{
		base.update();
		
		Event e = Event.current;
		Vector2 point = e.mousePosition;
		
		if (rect.Contains(point) && e.button == 0 && e.isMouse && e.type == EventType.MouseDown)
			m_selected = true;
		
		if (e.isMouse && e.type == EventType.MouseUp)
			m_selected = false;
		
		if (e.isMouse && e.type == EventType.MouseDrag && m_selected)
			m_scrollPos.y = m_scrollPos.y - e.delta.y;
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON (p_obj, p_isChild);
		
		m_viewRect = new Rect(0, 0, 0, 0);
		System.Int32 numElements = numChildren;
		System.Int32 i = default(System.Int32);
		for (i = 0; i < numElements; i++)
		{
			_findViewRect(getChildAt(i), 0);
		}
		
		// Scaled by YFactor and raised to at least the view's own height, so short content never
		// gives a smaller scroll area.
		m_viewRect.height *= YFactor;
		if (m_viewRect.height < height)
		{
			m_viewRect.height = height;
		}
	}
	
	private void _findViewRect(UIElement p_element, System.Single p_currY)
	{
		// The element's bottom edge in the root's space: its y plus its height plus the summed y
		// of its ancestors. Example: a child at y 50 holding an element at y 120 with height 40
		// gives 210. Every element passed in is read through a UIContainer cast to reach its
		// children.
		System.Single y = p_element.y + p_element.height*1 + p_currY;
		if (y > m_viewRect.height)
		{
			m_viewRect.height = y;
		}
		
		p_currY += p_element.y;
		System.Int32 numElements = (p_element as UIContainer).numChildren;
		System.Int32 i = default(System.Int32);
		for (i = 0; i < numElements; i++)
		{
			_findViewRect((p_element as UIContainer).getChildAt(i), p_currY);
		}
	}
}
