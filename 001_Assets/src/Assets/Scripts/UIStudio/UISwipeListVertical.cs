/*
 * Shows a long data array in a vertically swiped list by recycling a fixed pool of containers
 * cloned from a JSON prototype. fromJSON builds a view area holding a pane, fills the pane with
 * rows of clones (one clone per draw point), and wires a swipe area's drag, fail and fling
 * callbacks to move that pane. Each update turns the pane offset into a row number and rotates
 * whole rows between the top and bottom of the pool, calling the user callback with (item, set
 * number, point number) for each reused container. m_dataMap remembers the data index each
 * container last received, and drawing returns early until both data and callback are set. When a
 * drag ends past either edge, bounceBack tweens the pane back, and going past the end fires
 * atBottom.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class UISwipeListVertical : UIContainer
{
	/// <summary>
	/// Creates the container-to-index map before fromJSON runs, so draw, getIndex and refreshDraw
	/// can use it.
	/// </summary>
	public UISwipeListVertical() : base(true)
	{
		m_dataMap = new System.Collections.Hashtable();
	}
	
	/// <summary>
	/// Extra pool rows beyond the visible count, set in fromJSON to m_remainder + 2 (2 or 3), so
	/// rows can be refilled off screen.
	/// </summary>
	private int PADDING;
	private UnityScript.Lang.Array m_data;
	/// <summary>
	/// Invoked as (data item, set number, point number) for each container that shows an in-range
	/// item.
	/// </summary>
	private Boo.Lang.ICallable m_callback;
	
	// containers
	//============
	private UISwipeArea m_swipeArea;
	private UIViewArea m_viewArea;
	private UIContainer m_pane;
	/// <summary>
	/// Pool of recycled containers kept in top-to-bottom, row-major order; shiftRight and shiftLeft
	/// rotate it one row at a time.
	/// </summary>
	private UnityScript.Lang.Array m_hitTargets;
	
	// vars
	//=====
	private Boo.Lang.ICallable m_atBottom;
	/// <summary>
	/// Maps each container to the data index it was last given, which may be out of range for
	/// hidden ones.
	/// </summary>
	private System.Collections.Hashtable m_dataMap;
	/// <summary>
	/// After fromJSON this is the row pitch (prototype height + separation + largest draw-point y),
	/// multiplied by m_factor.
	/// </summary>
	private float m_separation;
	private bool m_centering;
	private System.Collections.Hashtable m_prototype;
	/// <summary>
	/// Vector2 offsets inside one row; their count is the number of items per row.
	/// </summary>
	private UnityScript.Lang.Array m_drawPoints;
	/// <summary>
	/// Real Y factor captured once in fromJSON; shifts divide m_separation by it to get the
	/// unscaled row gap.
	/// </summary>
	private float m_factor;
	private int m_currIndex;
	/// <summary>
	/// Row number taken from the pane offset in update; isOverEdges overwrites it with 0 or the
	/// last row, and bounceBack tweens to it.
	/// </summary>
	private int m_currSet;
	private int m_numElements;
	/// <summary>
	/// 1 when the view height is not a whole number of rows, else 0.
	/// </summary>
	private int m_remainder;
	private int m_deltaY;
	/// <summary>
	/// Number of rows shifted from the top of the pool to the bottom, so the top pool row shows
	/// data row m_drawSet.
	/// </summary>
	private int m_drawSet;
	/// <summary>
	/// Pane y recorded right after creation; reset and refresh return the pane here.
	/// </summary>
	private float m_originalY;
	/// <summary>
	/// Set by drag and cleared when a bounce or jump tween starts; fling moves the pane and
	/// bounceBack tweens only while it is set.
	/// </summary>
	private bool m_canSlide;
	
	// scroll bar
	//===========
	private UIScrollBarVertical m_scroll;

	/// <summary>
	/// renameChildren appends DELIMITER + set + DELIMITER2 + point to every name, and the draw
	/// methods parse those back with LastIndexOf.
	/// </summary>
	[System.NonSerialized]
	private static string DELIMITER = ".";
	[System.NonSerialized]
	private static string DELIMITER2 = ",";

	public override void fromJSON(System.Collections.Hashtable p_obj, bool p_isChild)
	{
		UISwipeListVertical self = this;
		// Captured before anything else because the row pitch computed below is scaled by it.
		this.m_factor = UIElement.getRealYFactor();
		System.Collections.Hashtable swipeAreaData = p_obj["swipeArea"] as System.Collections.Hashtable;
		System.Collections.Hashtable viewAreaData = p_obj["viewArea"] as System.Collections.Hashtable;
		System.Collections.Hashtable scrollbarData = p_obj["scrollbar"] as System.Collections.Hashtable;
		// Forces the view area to be built with "zero" set; this writes into the caller's
		// hashtable.
		viewAreaData["zero"] = true;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_obj["preservePos"]))
		{
			this.m_preservePosition = bool.Parse(p_obj["preservePos"].ToString());
		}
		// A parent's preservePos overrides the JSON "preservePos" value.
		if (this.m_parent != null)
		{
			this.m_preservePosition = ((UIElement) this.m_parent).preservePos;
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_obj["stretchX"]))
		{
			this.m_stretchX = bool.Parse(p_obj["stretchX"].ToString());
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_obj["stretchXPos"]))
		{
			this.m_stretchXPos = bool.Parse(p_obj["stretchXPos"].ToString());
		}
		// The scrollbar is optional; it goes through the scrollbar setter so it gets a reference
		// back to this list.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) scrollbarData))
		{
			UIScrollBarVertical scroll = new UIScrollBarVertical();
			scroll.fromJSON(scrollbarData, true);
			this.scrollbar = scroll;
			base.addElement(scroll);
		}
		this.m_viewArea = new UIViewArea();
		this.m_viewArea.fromJSON(viewAreaData, true);
		this.m_pane = new UIContainer(true);
		this.m_pane.preservePos = this.m_preservePosition;
		this.m_pane.m_stretchX = this.m_stretchX;
		this.m_viewArea.addElement(this.m_pane);
		// Read after the pane is placed in the view area; reset, refresh and getOffsetY measure
		// from this value.
		this.m_originalY = this.m_pane.y;
		base.addElement(this.m_viewArea);
		this.m_viewArea.refreshPosition();
		this.m_prototype = p_obj["prototype"] as System.Collections.Hashtable;
		// "separation" is required: if it is missing, ToString on null throws.
		this.m_separation = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["separation"].ToString());
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_obj["centering"]))
		{
			this.m_centering = bool.Parse(p_obj["centering"].ToString());
		}
        // "drawPoints" must be an ArrayList of hashtables that each hold "x" and "y".
        ArrayList ptsCSList = (System.Collections.ArrayList) p_obj["drawPoints"];
        object[] ptsArray = ptsCSList.ToArray();
        
		UnityScript.Lang.Array pts = (UnityScript.Lang.Array) ptsArray;
		float offsetY = (float) 0;
		this.m_drawPoints = new UnityScript.Lang.Array();
		int i = 0;
        UnityEngine.Vector2 ptNew, pt;
        System.Collections.Hashtable ptHash;		
        for (; i < pts.length; i++)
        {
			ptNew = new UnityEngine.Vector2();
			pt = ptNew;
			ptHash = pts[i] as System.Collections.Hashtable;
			pt.x = UnityScript.Lang.UnityBuiltins.parseFloat(ptHash["x"].ToString());
			pt.y = UnityScript.Lang.UnityBuiltins.parseFloat(ptHash["y"].ToString());
			this.m_drawPoints.push(pt);
			// Keeps the largest draw-point y so the row pitch leaves room for the lowest point in
			// a row.
			offsetY = (float) UnityEngine.Mathf.Max(offsetY, pt.y);
		}
		// Example: prototype height 100, separation 10 and largest point y 5 give sep 115
		// (unscaled), and m_separation becomes 115 × m_factor.
		float sep = UnityScript.Lang.UnityBuiltins.parseFloat(this.m_prototype["height"].ToString()) + this.m_separation + offsetY;
		this.m_separation = sep * this.m_factor;
		// Example: view height 400 and sep 115 give 400 % 115 = 55, so rem ≈ 0.478, m_remainder 1,
		// PADDING 3 and m_numElements floor(3.48) = 3; rem ≤ 0.5, so no extra row is added and the
		// pool has 6 rows.
		float rem = this.m_viewArea.height % sep / sep;
		this.m_remainder = (int) UnityEngine.Mathf.Ceil(rem);
		this.PADDING = this.m_remainder + 1;
		this.PADDING++;
		this.m_numElements = (int) UnityEngine.Mathf.Floor(this.m_viewArea.height / sep);
		if (!((double) rem <= 0.5))
		{
			this.m_numElements++;
		}
		this.m_hitTargets = new UnityScript.Lang.Array();
		i = 0;
		// Builds the pool in row-major order: row i, point p is placed at the point's offset plus
		// i × sep (unscaled) and renamed with suffix ".i,p".
		for (; i < this.m_numElements + this.PADDING; i++)
		{
			for (int point = 0; point < this.m_drawPoints.length; point++)
			{
				UnityEngine.Vector2 drawPoint = (UnityEngine.Vector2) this.m_drawPoints[point];
                UIContainer curr = UIContainer.createUI(this.m_prototype, true, true);
				// Clones copy the list's stretchX into their stretchXPos.
				curr.m_stretchXPos = this.m_stretchX;
				curr.x = drawPoint.x;
				curr.y = drawPoint.y + (float) sep * (float) i;
				this.renameChildren(curr, i, point);
				this.m_hitTargets.push(curr);
				this.m_pane.addElement(curr);
			}
		}
		this.m_swipeArea = new UISwipeArea();
		this.m_swipeArea.fromJSON(swipeAreaData, true);
		// Swipe callbacks: drag moves the pane, a failed swipe and a fling both end in bounceBack,
		// and a swipe does nothing.
		this.m_swipeArea.addDragCallback(new ActionCallable<Vector2>(self.drag));
		this.m_swipeArea.addSwipeCallback(new ActionCallable<Vector2>(self.swipe));
		this.m_swipeArea.addFailCallback(new ActionCallable<Vector2>(self.bounceBack));
		this.m_swipeArea.addFlingCallback(new ActionCallable<float>(self.fling));
		this.m_swipeArea.isVertical = true;
		base.addElement(this.m_swipeArea);
		// The base reads the rest of the JSON only after the view area, the pool and the swipe
		// area exist.
		base.fromJSON(p_obj, false);
		this.m_drawSet = 0;
		this.m_currSet = 0;
	}
    
	public override void update()
	{
		UISwipeListVertical self = this;
		base.update();
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_data))
		{
			return;
		}
		// Turns the pane offset into rows; for example realY -230 with m_separation 115 gives
		// offset 2 and set 2.
		float offset = -this.m_pane.realY / this.m_separation;
		int set = (int) UnityEngine.Mathf.Floor(offset);
		// Index of the last data row: 10 items with 2 points gives 5, which drops to 4 because the
		// division is exact; 11 items gives 5.
		int max = this.m_data.length / this.m_drawPoints.length;
		if (this.m_data.length % this.m_drawPoints.length == 0)
		{
			max--;
		}
		// Clamps the offset to [0, max], so overscroll at either end never asks for rows outside
		// the data.
		float limit = (float) UnityEngine.Mathf.Min(UnityEngine.Mathf.Max(offset, (float) 0), max * 1f);
		int ceil = (int) UnityEngine.Mathf.Ceil(limit);
		int floor = (int) UnityEngine.Mathf.Floor(limit);
		// Skips shifting only when the clamped offset is a whole number equal to m_drawSet;
		// otherwise it shifts as many rows as needed in either direction.
		if (this.m_drawSet != ceil || this.m_drawSet != floor)
		{
			while (self.checkShiftRight())
			{
				this.shiftRight();
			}
			while (this.checkShiftLeft())
			{
				this.shiftLeft();
			}
			// Stores the unclamped row number, which is negative while the pane is pulled down
			// past the top.
			this.m_currSet = set;
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_scroll))
		{
			max -= this.numElements - 1;
			max += this.m_remainder;
			if (this.m_data.length % this.m_drawPoints.length == 0)
			{
				max--;
			}
			float yy = this.m_pane.rect.y;
			// Row count for the scroll range: 10 items, 2 points, 3 visible rows and remainder 1
			// give 5 − 2 + 1 − 1 = 3.
			int max2 = (int) UnityEngine.Mathf.Ceil((float) (this.m_data.length / this.m_drawPoints.length));
			max2 -= this.numElements - 1;
			max2 += this.m_remainder;
			if (this.m_data.length % this.m_drawPoints.length == 0)
			{
				max2--;
			}
			// Stretched rows use the captured factor; otherwise the current YFactor rescales the
			// row count, truncated to int.
			float factor2 = !((UIElement) (this.m_hitTargets[0] as UIContainer)).stretch ? UIElement.YFactor : this.m_factor;
			max2 = (int) ((float) max2 / this.m_factor * factor2);
			float maxP = -this.m_separation * (float) max2;
			// Gives 0 at the top and 1 at the last reachable row; overscroll pushes it outside
			// that range.
			float percentY = (float) this.m_pane.realY / maxP;
			this.m_scroll.percent = percentY;
		}
	}
    
	/// <summary>
	/// True when the top row is fully above the view (rect.y ≤ −height) and m_drawSet &lt; data
	/// rows − 1; with 10 items and 2 points, shifts stop once m_drawSet reaches 4.
	/// </summary>
	private bool checkShiftRight()
	{
		UIContainer top = this.m_hitTargets[0] as UIContainer;
		float topY = top.rect.y;
		bool test = !((double) top.rect.y > (double) -top.height);
		int max = this.m_data.length / this.m_drawPoints.length;
		return !(!((double) top.rect.y > (double) -top.rect.height) && this.m_drawSet < max - 1) ? false : true;
	}

	/// <summary>
	/// Moves the top row to the bottom; every moved container is placed one unscaled row gap below
	/// the last one before the move, and keeps its own x.
	/// </summary>
	public virtual void shiftRight()
	{
		UISwipeListVertical self = this;
		UIContainer last = this.m_hitTargets[this.m_hitTargets.length - 1] as UIContainer;
		UIContainer top = this.m_hitTargets[0] as UIContainer;
		UIContainer target = null;
		UnityEngine.Vector2 pt;
		pt = default(UnityEngine.Vector2);
		float gap = this.m_separation / this.m_factor;
		for (int drawPoint = 0; drawPoint < this.m_drawPoints.length; drawPoint++)
		{
			pt = (UnityEngine.Vector2) this.m_drawPoints[drawPoint];
			target = this.m_hitTargets.shift() as UIContainer;
			target.y = last.y + (float) gap;
			// Called while the container is out of the pool, so draw's index formula sees a pool
			// length one smaller than the full pool.
			self.draw(target, drawPoint, 1);
			this.m_hitTargets.push(target);
		}
		// Incremented after the row is drawn, because draw(…, 1) uses the value from before the
		// shift.
		this.m_drawSet++;
	}

	/// <summary>
	/// True when the bottom row's top edge is at or above the view's bottom and at least one row
	/// has been shifted down.
	/// </summary>
	public virtual bool checkShiftLeft()
	{
		UIContainer last = this.m_hitTargets[this.m_hitTargets.length - 1] as UIContainer;
		float viewHeight = this.m_viewArea.rect.height;
		return !(!((double) last.rect.y <= (double) viewHeight) && this.m_drawSet > 0) ? false : true;
	}

	/// <summary>
	/// Moves the bottom row back to the top; points are popped in reverse so that unshift restores
	/// point 0 first in the row.
	/// </summary>
	public virtual void shiftLeft()
	{
		UISwipeListVertical self = this;
		UIContainer last = this.m_hitTargets[this.m_hitTargets.length - 1] as UIContainer;
		UIContainer top = this.m_hitTargets[0] as UIContainer;
		UIContainer target = null;
		UnityEngine.Vector2 pt;
		pt = default(UnityEngine.Vector2);
		float gap = this.m_separation / this.m_factor;
		for (int drawPoint =  this.m_drawPoints.length - 1; drawPoint >= 0; drawPoint--)
		{
			pt = (UnityEngine.Vector2) this.m_drawPoints[drawPoint];
			target = this.m_hitTargets.pop() as UIContainer;
			target.y = top.y - gap;
			// Called before m_drawSet is decremented: with m_drawSet 1 and 2 points, the returned
			// row gets data indexes 0 and 1.
			self.draw(target, drawPoint, -1);
			this.m_hitTargets.unshift(target);
		}
		this.m_drawSet--;
	}

	public override void render()
	{
		base.render();
	}

	/// <summary>
	/// Returns the pane to its start and undoes every shift, so the pool again shows data from row
	/// 0.
	/// </summary>
	public virtual void reset()
	{
		this.m_pane.y = this.m_originalY;
		while (this.m_drawSet > 0)
		{
			this.shiftLeft();
		}
	}

	/// <summary>
	/// Same as reset, but returns how far the pane had moved, so a caller can restore it.
	/// </summary>
	public virtual float refresh()
	{
		float prevOffset = this.m_pane.y - this.m_originalY;
		this.m_pane.y = this.m_originalY;
		while (this.m_drawSet > 0)
		{
			this.shiftLeft();
		}
		return prevOffset;
	}

	public virtual float getOffsetY()
	{
		return (float) (this.m_pane.y - this.m_originalY);
	}

	/// <summary>
	/// Moves the pane by p_d and then refills the pool from data index 0, whatever m_drawSet is.
	/// </summary>
	public virtual void rollTo(float p_d)
	{
		this.m_pane.y = this.m_pane.y + p_d;
		draw();
	}

	public virtual void draw()
	{
		draw(0);
	}

	/// <summary>
	/// Fills every pool slot from p_index onward in row-major order; with 2 points, slot (set 1,
	/// point 1) gets p_index + 3. The callback receives the loop's set and point, and slots past
	/// the data end are hidden.
	/// </summary>
	public virtual void draw(int p_index)
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_data))
		{
			return;
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_callback))
		{
			return;
		}
		for (int set = 0; set < this.m_numElements + this.PADDING; set++)
		{
			for (int point = 0; point < this.m_drawPoints.length; point++)
			{
				int renderIndex = p_index + set * this.m_drawPoints.length + point;
                int hitTargetIndex = set * this.m_drawPoints.length + point;
				UIContainer target = null;
                if (hitTargetIndex >= 0 && hitTargetIndex < this.m_hitTargets.length)
                    target = this.m_hitTargets[hitTargetIndex] as UIContainer;
                if (renderIndex < this.m_data.length && renderIndex >= 0 && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) target, (object) null))
				{
					target.visible = true;	
					this.m_dataMap[target] = renderIndex;
					this.m_callback.Call(new object[] { this.m_data[renderIndex], set, point });
				}
				else if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) target, (object) null))
				{
					target.visible = false;
				}
				// The index is recorded even for hidden slots, so getIndex returns it and
				// refreshDraw keeps them hidden.
				this.m_dataMap[target] = renderIndex;
				target = null;
			}
		}
	}

	/// <summary>
	/// Redraws each container with the index stored in m_dataMap, without moving anything;
	/// containers with no entry get -1 and are hidden.
	/// </summary>
	public virtual void refreshDraw()
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_callback))
		{
			return;
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_data))
		{
			return;
		}
		for (int i = 0; i < this.m_hitTargets.length; i++)
		{
			UIContainer target = this.m_hitTargets[i] as UIContainer;
			int index = this.getIndex(target);
			string name = target.name;
			int comma = name.LastIndexOf(UISwipeListVertical.DELIMITER2);
			// Parses the suffix added by renameChildren: for "cell.2,1" the last comma gives point
			// 1, and the last dot before it gives set 2.
			int dot = name.LastIndexOf(UISwipeListVertical.DELIMITER, comma);
			int setNum = UnityScript.Lang.UnityBuiltins.parseInt(name.Substring(dot + 1, comma - dot - 1));
			int pointNum = UnityScript.Lang.UnityBuiltins.parseInt(name.Substring(comma + 1));
			bool flag = index >= 0;
			if (flag)
			{
				flag = (index < this.m_data.length);
			}
			bool flag2 = flag;
			if (flag2)
			{
				this.m_callback.Call(new object[] { this.m_data[index], setNum, pointNum });
			}
			target.visible = flag2;
		}
	}

	/// <summary>
	/// Fills one container during a row shift and records its index; direction 1 and -1 use the
	/// formulas below, and any other value uses index 0.
	/// </summary>
	private void draw(UIContainer p_container, int p_drawPoint, int p_direction)
	{
		int index;
        index = default(int);
		if (p_direction == 1)
		{
			// The +1 makes up for the container being out of the pool: 6 rows of 2 give pool
			// length 11 here, so at m_drawSet 0 the new bottom row gets 12 and 13.
			index = this.m_drawSet * this.m_drawPoints.length + this.m_hitTargets.length + p_drawPoint + 1;
		}
		else if (p_direction == -1)
		{
			index = (this.m_drawSet - 1) * this.m_drawPoints.length + p_drawPoint;
		}
		string name = p_container.name;
		int comma = name.LastIndexOf(UISwipeListVertical.DELIMITER2);
		int dot = name.LastIndexOf(UISwipeListVertical.DELIMITER, comma);
		// The set and point passed to the callback come from the container's creation-time name,
		// so they identify the container and not its current row.
		int setNum = UnityScript.Lang.UnityBuiltins.parseInt(name.Substring(dot + 1, comma - dot - 1));
		int drawPointNum = UnityScript.Lang.UnityBuiltins.parseInt(name.Substring(comma + 1));
		if (index < this.m_data.length && index >= 0)
		{
			p_container.visible = true;
			this.m_callback.Call(new object[] { this.m_data[index], setNum, drawPointNum });
		}
		else
		{
			p_container.visible = false;
		}
		this.m_dataMap[p_container] = index;
	}

	/// <summary>
	/// Returns -1 for a null container or one with no entry; stored values are read back through
	/// their string form.
	/// </summary>
	public virtual int getIndex(UIContainer p_container)
	{
		int data = -1;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_container) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, this.m_dataMap[p_container]))
		{
			data = UnityScript.Lang.UnityBuiltins.parseInt(this.m_dataMap[p_container].ToString());
		}
		return data;
	}

	public override void dispose()
	{
		this.dispose(false);
	}

	/// <summary>
	/// Clears data and callback first so later draw calls return early, then disposes the swipe
	/// area and the view area (which holds the pane) before the base.
	/// </summary>
	public override void dispose(bool p_deep)
	{
		this.m_data = null;
		this.m_callback = null;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_swipeArea))
		{
			this.m_swipeArea.dispose(p_deep);
			this.m_swipeArea = null;
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_viewArea))
		{
			this.m_viewArea.dispose(p_deep);
			this.m_viewArea = null;
		}
		base.dispose(p_deep);
	}

	/// <summary>
	/// Tweens the pane over 0.5 s to the scroll position of the last row, using the same row count
	/// as update's scroll block; data must be set.
	/// </summary>
	public virtual void jumpLast()
	{
		int max = (int) UnityEngine.Mathf.Ceil(this.m_data.length / this.m_drawPoints.length);
		max -= this.numElements - 1;
		max += this.m_remainder;
		if (this.m_data.length % this.m_drawPoints.length == 0)
		{
			max--;
		}
		float factor2 = !((UIElement) (this.m_hitTargets[0] as UIContainer)).stretch ? UIElement.YFactor : this.m_factor;
		max = (int) ((float) max / this.m_factor * factor2);
		float maxP = -this.m_separation * (float) max;
		// Cleared so a fling during the jump neither moves the pane nor starts a bounce.
		this.m_canSlide = false;
		UIContainer pane = this.m_pane;
		float duration = (float) 0.5;
		float delay = (float) 0;
        Boo.Lang.Hash[] temphash = new Boo.Lang.Hash[] {
            new Boo.Lang.Hash
            {
                {"target",TargetVar.Y},
                {"value",maxP}
            }
        };
		UnityScript.Lang.Array props = new UnityScript.Lang.Array(temphash);
		Boo.Lang.ICallable onComplete = (Boo.Lang.ICallable) null;
		pane.tweenTo(duration, delay, props, onComplete, 2);
	}

	private void swipe(UnityEngine.Vector2 p_delta)
	{
	}

	private void drag(UnityEngine.Vector2 p_delta)
	{
		// Converts the screen delta with the real Y factor, because pane y is kept in unscaled
		// units.
		float dY = p_delta.y / UIElement.getRealYFactor();
		this.m_pane.y = this.m_pane.y + dY;
		this.m_deltaY = (int) dY;
		this.m_canSlide = true;
	}

	/// <summary>
	/// Adapter for the swipe area's fail callback; the delta is ignored.
	/// </summary>
	private void bounceBack(UnityEngine.Vector2 p_delta)
	{
		UISwipeListVertical self = this;
		self.bounceBack();
	}

	/// <summary>
	/// isOverEdges runs first and updates m_currSet (and may fire atBottom) even when m_canSlide is
	/// false.
	/// </summary>
	private void bounceBack()
	{
		UISwipeListVertical self = this;
		if (self.isOverEdges() && this.m_canSlide)
		{
			int toTop = this.m_currSet;
			// With fewer items than visible rows, pulling down past the top snaps back to row 0.
			if (this.m_currSet < 0 && this.m_data.length < this.m_numElements)
			{
				toTop = 0;
			}
			// Example: m_currSet 3 with an unscaled row gap of 115 tweens the pane to y -345.
			float maxY = (float) -toTop * (this.m_separation / this.m_factor);
			this.m_canSlide = false;
			UIContainer pane = this.m_pane;
			float duration = (float) 0.5;
			float delay = (float) 0;
            Boo.Lang.Hash[] temphash = new Boo.Lang.Hash[] {
                new Boo.Lang.Hash
                {
                    {"target",TargetVar.Y},
                    {"value",maxY}
                }
            };
			
            
			UnityScript.Lang.Array props = new UnityScript.Lang.Array(temphash);
			Boo.Lang.ICallable onComplete = (Boo.Lang.ICallable) null;
			pane.tweenTo(duration, delay, props, onComplete, 2);
		}
	}

	/// <summary>
	/// The fling only adds to the pane while a drag is active, and then always checks whether to
	/// bounce.
	/// </summary>
	private void fling(float p_velocity)
	{
		UISwipeListVertical self = this;
		if (this.m_canSlide)
		{
			this.m_pane.y = this.m_pane.y + p_velocity / UIElement.getRealYFactor();
		}
		self.bounceBack();
	}

	/// <summary>
	/// Past the end (pane above maxP) sets m_currSet to the last row and fires atBottom with this
	/// list; past the top (rect.y &gt; 0) sets it to 0; both return true.
	/// </summary>
	private bool isOverEdges()
	{
		float yy = this.m_pane.rect.y;
		int max = (int) UnityEngine.Mathf.Ceil((float) (this.m_data.length / this.m_drawPoints.length));
		max -= this.numElements - 1;
		max += this.m_remainder;
		if (this.m_data.length % this.m_drawPoints.length == 0)
		{
			max--;
		}
		float factor2 = !((UIElement) (this.m_hitTargets[0] as UIContainer)).stretch ? UIElement.YFactor : this.m_factor;
		max = (int) ((float) max / this.m_factor * factor2);
		float maxP = -this.m_separation * (float) max;
		int returns;
		if (!(yy >= maxP))
		{
			this.m_currSet = max;
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_atBottom))
			{
				this.m_atBottom.Call(new object[] { this });
			}
			returns = 1;
		}
		else if (!(yy <= 0))
		{
			this.m_currSet = 0;
			returns = 1;
		}
		else
		{
			returns = 0;
		}
		return returns != 0;
	}

	/// <summary>
	/// Appends ".set,point" to the container and, recursively, to every descendant, e.g. "cell" at
	/// set 2, point 1 becomes "cell.2,1".
	/// </summary>
	private void renameChildren(UIContainer p_object, int p_set, int p_point)
	{
		UISwipeListVertical self = this;
		string name = p_object.name;
		p_object.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(name, UISwipeListVertical.DELIMITER), (object) p_set), UISwipeListVertical.DELIMITER2), (object) p_point);
		for (int i = 0; i < p_object.numChildren; i++)
		{
			UIContainer curr = p_object.getChildAt(i);
			self.renameChildren(curr, p_set, p_point);
		}
	}

	/// <summary>
	/// Returns null when data is unset or the index is outside [0, length).
	/// </summary>
	public virtual object getDataByIndex(int p_index)
	{
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_data))
		{
			return (p_index >= 0 && p_index < this.m_data.length) ? this.m_data[p_index] : null;
		}
		return null;
	}

	public virtual int getDataIndex(object p_object)
	{
		return ArrayUtilityGC.indexOf(this.m_data, p_object);
	}

	/// <summary>
	/// Accepts only a UIScrollBarVertical (anything else stores null) and points the scrollbar's
	/// scroller back at this list.
	/// </summary>
	public virtual object scrollbar
	{
		set
		{
			this.m_scroll = value as UIScrollBarVertical;
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_scroll))
			{
				this.m_scroll.scroller = this;
			}
		}
	}

	public virtual UnityScript.Lang.Array data
	{
		get
		{
			return this.m_data;
		}
		// With a scrollbar, the window size is the view height over the scroll range: 10 items, 2
		// points and pitch 115 give 4 × 115 = 460, and a 400 view gives about 0.87, capped at 1.
		set
		{
			this.m_data = value;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_data))
			{
				return;
			}
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_scroll))
			{
				float yy = this.m_viewArea.rect.height;
				int max = (int) UnityEngine.Mathf.Ceil((float) (this.m_data.length / this.m_drawPoints.length));
				max -= this.numElements - 1;
				max += this.m_remainder;
				max = this.m_data.length / this.m_drawPoints.length;
				if (this.m_data.length % this.m_drawPoints.length == 0)
				{
					max--;
				}
				float maxP = (float) max * this.m_separation;
				float ratio = yy / maxP;
				if (!((double) ratio <= 1))
				{
					ratio = 1f;
				}
				// A range of zero or less (one row of data or none) uses a fixed window of 0.99.
				if (!(maxP > 0))
				{
					this.m_scroll.windowPercent = (float) 0.99;
				}
				else
				{
					this.m_scroll.windowPercent = ratio;
				}
			}
		}
	}

	public virtual int drawSet
	{
		get
		{
			return this.m_drawSet;
		}
		// Setting it only changes the counter; no container is moved or redrawn.
		set
		{
			this.m_drawSet = value;
		}
	}

	public virtual int currSet
	{
		get
		{
			return this.m_currSet;
		}
	}

	/// <summary>
	/// Counts pool rows; the number of containers is this times numItems.
	/// </summary>
	public virtual int numHitTargets
	{
		get
		{
			return this.m_numElements + this.PADDING;
		}
	}

	public virtual int numElements
	{
		get
		{
			return this.m_numElements;
		}
	}

	public virtual int numItems
	{
		get
		{
			return this.m_drawPoints.length;
		}
	}

	/// <summary>
	/// Values that are not already ICallable are converted with Boo's runtime coercion.
	/// </summary>
	public virtual object callback
	{
		set
		{
			UISwipeListVertical self = this;
			object callable = value;
			if (!(value is Boo.Lang.ICallable))
			{
				callable = Boo.Lang.Runtime.RuntimeServices.Coerce(callable, typeof(Boo.Lang.ICallable));
			}
			self.m_callback = (Boo.Lang.ICallable) callable;
		}
	}

	/// <summary>
	/// Called with this list as its single argument whenever isOverEdges finds the pane past the
	/// end.
	/// </summary>
	public virtual object atBottom
	{
		set
		{
			UISwipeListVertical self = this;
			object callable = value;
			if (!(value is Boo.Lang.ICallable))
			{
				callable = Boo.Lang.Runtime.RuntimeServices.Coerce(callable, typeof(Boo.Lang.ICallable));
			}
			self.m_atBottom = (Boo.Lang.ICallable) callable;
		}
	}
}
