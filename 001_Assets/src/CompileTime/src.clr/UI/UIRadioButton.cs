/*
 * A button that keeps its pressed look while selected. After loading it saves the normal, active
 * and hover background textures from its style. update() sets the shown state every frame, and the
 * selected setter switches the normal backgrounds between the up and down textures.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang.Runtime;

using Object = System.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIRadioButton : UIButton
{
	public UIRadioButton() : base()
	{
		m_selected = false;
	}
	
	public override void fromJSON(Hashtable p_object, bool p_isChild)
	{
		base.fromJSON(p_object, true);
		if ((null != p_object["selected"]))
		{
			m_selected = RuntimeServices.UnboxBoolean(p_object["selected"]);
		}
		// These must be read after base.fromJSON, which sets up m_style.
		m_up = m_style.normal.background;
		m_down = m_style.active.background;
		m_over = m_style.hover.background;
	}
	
	public override void update()
	{
		base.update();
		if (visible)
		{
			if (m_selected)
			{
				setOverState(m_down);
			}
			else
			{
				// An unselected button returns to up only while mouse button 0 is not pressed, so
				// press feedback stays visible while the button is held.
				if ((!(Input.GetMouseButtonDown(0)) && !(Input.GetMouseButton(0))))
				{
					setOverState(m_up);
				}
			}
		}
	}
	
	public override bool selected
	{
		get
		{
			return m_selected;
		}
		set
		{
			m_selected = value;
			if (value)
			{
				m_style.normal.background = m_down;
				m_style.onNormal.background = m_down;
			}
			else
			{
				m_style.onNormal.background = m_up;
				m_style.normal.background = m_up;
			}
		}
	}
	
	public override void dispose()
	{
		dispose(false);
	}
	
	
	public override void dispose(bool p_deep)
	{
		base.dispose(p_deep);
		m_up = null;
		m_down = null;
		m_over = null;
	}
	
	private bool m_selected;
	private Texture2D m_up;
	private Texture2D m_down;
	private Texture2D m_over;
}
