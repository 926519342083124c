/*
 * Shows data one page at a time in a fixed set of slots. One container per JSON draw point is
 * built from the same prototype. draw() calls the callback with (item, slot) for each slot that
 * has data and hides the slots past the end. Setting data resets to page 0 and redraws, and
 * setting callback redraws. render and draw do nothing until both are set.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang.Runtime;

using Object = System.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIPageTable : UIWindow
{
	protected int m_currPage;
	
	protected int m_currIndex;
	
	protected Boo.Lang.ICallable m_callback;
	
	protected Array m_hitTargets;
	
	protected int m_numElements;
	
	protected Hashtable m_prototype;
	
	protected Array m_data;
	
	protected Array m_drawPoints;
	
	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		bool stretch = false;
		bool preservePos = true;
		if (null != p_obj["overridePreservePos"])
		{
			// overridePreservePos set to true turns position preserving off.
			preservePos =!bool.Parse(p_obj["overridePreservePos"].ToString());
		}
		if (null != p_obj["stretch"])
		{
			stretch = bool.Parse(p_obj["stretch"].ToString());
		}
		float yFactor = 1;
		if (stretch)
		{
			// Stretch scales only y, by the screen's y factor.
			yFactor = UIElement.s_realScreenYFactor;
		}
		object rawPoints = p_obj["drawPoints"];
		if (!(rawPoints is Array))
		{
			rawPoints = RuntimeServices.Coerce(rawPoints, typeof(Array));
		}
		Array points = (Array)rawPoints;
		m_numElements = points.length;
		m_drawPoints = new Array();
		Vector2 vec = new Vector2();
		int i = 0;
		for (i = 0; i < m_numElements; i += 1)
		{
			object rawPoint = points[i];
			if (!(rawPoint is Hashtable))
			{
				rawPoint = RuntimeServices.Coerce(rawPoint, typeof(Hashtable));
			}
			Hashtable pPoint = (Hashtable)rawPoint;
			vec.x = RuntimeServices.UnboxSingle(pPoint["x"]);
			vec.y = RuntimeServices.UnboxSingle(pPoint["y"]);
			vec.y = (vec.y * yFactor);
			// Vector2 is a struct, so each push stores a boxed copy, and reusing vec across the
			// loop is fine.
			m_drawPoints.push(vec);
		}
		object rawPrototype = p_obj["prototype"];
		if (!(rawPrototype is Hashtable))
		{
			rawPrototype = RuntimeServices.Coerce(rawPrototype, typeof(Hashtable));
		}
		this.m_prototype = (Hashtable)rawPrototype;
		m_hitTargets = new Array(new Object[m_numElements]);
		for (i = 0; i < m_numElements; i += 1)
		{
			Vector2 drawPoint = (Vector2)m_drawPoints[i];
			// Each slot is named with a ".index" suffix through renameChildren, and keeps its
			// position in m_hitTargets.
			UIContainer targetElement = UIContainer.createUI(m_prototype, true, preservePos);
			targetElement.x = drawPoint.x;
			targetElement.y = drawPoint.y;
			renameChildren(targetElement, i);
			addElement(targetElement);
			m_hitTargets[i] = targetElement;
		}
		base.fromJSON(p_obj, false);
	}
	
	public virtual Array data
	{
		get
		{
			return m_data;
		}
		set
		{
			m_data = value;
			m_currPage = 0;
			m_currIndex = 0;
			draw();
		}
	}
	
	public override void render()
	{
		if (null == m_data)
		{
			return;
		}
		if (null == m_callback)
		{
			return;
		}
		base.render();
	}
	
	public virtual void changePage(int p_int)
	{
		if (null == m_data)
		{
			return;
		}
		// A page is accepted only if its first index lies inside the data. Example: 6 slots and 14
		// items accepts page 2 (index 12) but rejects page 3 (index 18). A rejected page keeps the
		// current page and still redraws.
		if ((((m_numElements * p_int) < m_data.length) && (0 <= (m_numElements * p_int))))
		{
			m_currPage = p_int;
			m_currIndex = (m_numElements * p_int);
		}
		draw();
	}

	public virtual void changePageMT2(int p_int)
	{
		if (null == m_data)
		{
			return;
		}
		// Uses a fixed page size of 2, whatever m_numElements is; pair it with
		// getDataByHitIndexB2.
		if ((((2 * p_int) < m_data.length) && (0 <= (2 * p_int))))
		{
			m_currPage = p_int;
			m_currIndex = (2 * p_int);
		}
		draw();
	}
	
	public virtual void draw()
	{
		if (null == m_data)
		{
			return;
		}
		if (null == m_callback)
		{
			return;
		}
		int index = 0;
		for (int i = 0; i < m_numElements; i += 1)
		{
			index = (m_currIndex + i);
			object rawContainer = m_hitTargets[i];
			if (!(rawContainer is UIContainer))
			{
				rawContainer = RuntimeServices.Coerce(rawContainer, typeof(UIContainer));
			}
			UIContainer container = (UIContainer)rawContainer;
			if ((index < m_data.length))
			{
				container.visible = true;
				m_callback.Call(new object[] { m_data[index], i });
			}
			else
			{
				container.visible = false;
			}
		}
	}
	
	public virtual int currPage
	{
		get
		{
			return m_currPage;
		}
		set
		{
			m_currPage = value;
		}
	}
	
	public virtual int numPages
	{
		get
		{
			if ((null != m_data))
			{
				// Rounds up and never returns less than 1. Example: 14 items and 6 slots gives 2
				// pages plus a remainder, so 3; empty data gives 1.
				int numPages = (m_data.length / m_numElements);
				if (((m_data.length % m_numElements) != 0) || (numPages == 0))
				{
					numPages ++;
				}
				return numPages;
			}
			else
			{
				return 1;
			}
		}

	}
	
	
	public virtual object callback
	{
		set
		{
			object rawCallback = value;
			if (!(value is Boo.Lang.ICallable))
			{
				rawCallback = RuntimeServices.Coerce(rawCallback, typeof(Boo.Lang.ICallable));
			}
			m_callback = (Boo.Lang.ICallable)rawCallback;
			draw();
		}
	}
	
	public virtual int numElements
	{
		get
		{
			return m_numElements;
		}
	}


	public virtual object getDataByHitIndex(int p_index)
	{
		if (null == m_data)
		{
			return null;
		}
		else
		{
			// Maps a slot to data using m_currPage. The currPage setter changes this mapping
			// without redrawing, and the index is not range-checked.
			int index = ((m_currPage * m_numElements) + p_index);
			return m_data[index];
		}
	}

	public virtual object getDataByHitIndexB2(int p_index)
	{
		if (null == m_data)
		{
			return null;
		}
		else
		{
			int index = ((m_currPage * 2) + p_index);
			return m_data[index];
		}
	}

	public virtual Array drawPoints
	{
		get
		{
			return m_drawPoints;
		}
	}
	
	public override void dispose()
	{
		dispose(false);
	}
	
	public override void dispose(bool p_deep)
	{
		base.dispose(p_deep);
		m_hitTargets.Clear();
		m_hitTargets = null;
		m_drawPoints = null;
		m_prototype = null;
		m_data = null;
		m_callback = null;
	}
	
	/// <summary>
	/// Appends the same suffix to this container and every descendant, for example "cell" becomes
	/// "cell.3".
	/// </summary>
	private void renameChildren(UIContainer p_object, int p_mod)
	{
		string str = p_object.name;
		p_object.name = (str + DELIMITER + p_mod);
		int i = 0;
		for (i = 0; i < p_object.numChildren; i += 1)
		{
			UIContainer child = p_object.getChildAt(i);
			renameChildren(child, p_mod);
		}
	}
	
	[NonSerialized]
	static public string DELIMITER = ".";
}
