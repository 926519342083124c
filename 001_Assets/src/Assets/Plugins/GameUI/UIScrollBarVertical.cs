/*
 * A vertical scroll bar built from JSON. fromJSON creates a swipe area, a view area and a button
 * handle placed inside the view area. windowPercent sizes the handle as a fraction of the bar's
 * height, and percent then moves the handle along the length left over. Until windowPercent is set
 * below 1, percent only stores its value and the handle stays put.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UIScrollBarVertical : UIContainer
{
	private UIViewArea m_viewArea;
	private UISwipeArea m_swipeArea;
	private UIButton m_handle;
	
	private bool m_acceptTouches;
	private UISwipeListVertical m_swipeList;
	
	/// <summary>
	/// Fraction of the bar covered by the handle; at 1 or more, percent does not move the handle.
	/// </summary>
	private float m_windowPercent;
	private float m_percent;
	private float m_totalLength;

	public UIScrollBarVertical () : base(true)
	{
		m_windowPercent = 1f;
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON (p_obj, p_isChild);
        System.Collections.Hashtable swipeAreaObj = p_obj["swipeArea"] as System.Collections.Hashtable;
        System.Collections.Hashtable viewAreaObj = p_obj["viewArea"] as System.Collections.Hashtable;
        System.Collections.Hashtable handleObj = p_obj["handle"] as System.Collections.Hashtable;
        // Writes the zero flag into the view area's JSON before it is parsed; the viewArea object
        // must be present or this line throws.
        viewAreaObj["zero"] = true;
        
        System.Boolean preserveValues = false;
		if (null != p_obj["preservePos"]) preserveValues = System.Boolean.Parse(p_obj["preservePos"].ToString());
		// When both keys are present, preserveSelf wins because it is read last.
		if (null != p_obj["preserveSelf"]) preserveValues = System.Boolean.Parse(p_obj["preserveSelf"].ToString());
        
        m_handle = UIContainer.createUI(handleObj, true, preserveValues) as UIButton;
        m_viewArea = new UIViewArea();
        m_viewArea.fromJSON(viewAreaObj, true);
        m_swipeArea = UIContainer.createUI(swipeAreaObj, true, preserveValues) as UISwipeArea;
        addElement(m_swipeArea);
        addElement(m_viewArea);
        // percent moves this handle by writing its y.
        m_viewArea.addElement(m_handle);
		refreshPosition();
	}
	
	public virtual object scroller {
        set
		{
			m_swipeList = value as UISwipeListVertical;
		}
	}

	public virtual float percent {
        get
		{
			return m_percent;
		}
        set
		{
			m_percent = value;
			if (m_windowPercent >= 1f)
				return;
			
			float vLen = this.rect.height;
			float hLen = m_handle.rect.height;
			
			float vfactor = (stretch? getRealYFactor(): YFactor);
			float hfactor = (m_handle.stretch? getRealYFactor(): YFactor);
			
			// Both lengths are divided by their Y factors to get unscaled units before the free
			// travel is taken.
			float factoredVLen = vLen / vfactor;
			float factoredHLen = hLen / hfactor;
			
			// Example with factors of 1: a bar of 300, a handle of 75 and percent 0.5 give y =
			// (300 - 75) * 0.5 = 112.5.
			float lengthDiff = (factoredVLen - factoredHLen) * value;
			
			float delta = 1;
			m_handle.y = lengthDiff * delta;
		}
	}

	public virtual object windowPercent {
        set
		{
			float percentage = System.Convert.ToSingle(value);
			float hReal = this.rect.height;
			float actualHeight = hReal * percentage;
			float factor = (stretch? getRealYFactor(): YFactor);
			// The handle height is the bar's real height times the fraction, then multiplied by
			// the factor. With height 300, factor 1 and 0.25, the handle is 75 tall.
			float factoredHeight = actualHeight * factor;
			m_handle.height = factoredHeight;
			m_windowPercent = System.Convert.ToSingle(value);
		}
	}
}
