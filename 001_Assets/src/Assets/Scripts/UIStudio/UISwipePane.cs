/*
 * Scrolls free-form content vertically: fromJSON builds a view area holding an inner pane, a swipe
 * area whose drag, fail and fling callbacks move that pane, an optional scrollbar, and optional
 * "addToPane" content. The one-argument addElement sends children into the inner pane, while the
 * pane's own parts are added with p_normal true. m_totalHeight is the scroll range below the top;
 * it comes from "maxHeight", the setter, autoFixMaxHeight, or is grown by calculateMaxHeight
 * walking the pane's descendants. update turns the pane position into a scrollbar percent, and
 * bounceBack tweens back to 0 or -m_totalHeight after overscroll.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class UISwipePane : UIContainer
{
	public UISwipePane() : base(true)
	{
	}

	/// <summary>
	/// Bottom of the tallest content found by calculateMaxHeight, or that content's top offset when
	/// the view is taller; it sets the scrollbar window size.
	/// </summary>
	private float m_lowerBound;
	private float m_totalHeight;
	private UIContainer m_pane;
	/// <summary>
	/// Holds a bool; read through Boo's ToBool. drag sets it and bounceBack clears it.
	/// </summary>
	private object m_canSlide;
	private UISwipeArea m_swipeArea;
	private UIViewArea m_viewArea;
	private UIScrollBarVertical m_scroll;

	public override void fromJSON(System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		System.Collections.Hashtable swipeAreaData = p_obj["swipeArea"] as System.Collections.Hashtable;
		System.Collections.Hashtable viewAreaData = p_obj["viewArea"] as System.Collections.Hashtable;
		System.Collections.Hashtable scrollbarData = p_obj["scrollbar"] as System.Collections.Hashtable;
		viewAreaData["zero"] = true;
		this.m_viewArea = new UIViewArea();
		this.m_viewArea.fromJSON(viewAreaData, true);
		this.m_pane = new UIContainer(true);
		this.m_viewArea.addElement(this.m_pane);
		// Internal parts pass true so they go to this container rather than into the inner pane.
		this.addElement(this.m_viewArea, true);
		this.m_viewArea.refreshPosition();
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_obj["maxHeight"]))
		{
			this.m_totalHeight = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["maxHeight"].ToString());
		}
		this.m_swipeArea = new UISwipeArea();
		this.m_swipeArea.fromJSON(swipeAreaData, true);
		this.m_swipeArea.addDragCallback(new ActionCallable<Vector2>(this.drag));
		this.m_swipeArea.addFailCallback(new ActionCallable<Vector2>(this.bounceBack));
		this.m_swipeArea.addFlingCallback(new ActionCallable<float>(this.fling));
		this.m_swipeArea.isVertical = true;
		this.addElement(this.m_swipeArea, true);
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) scrollbarData))
		{
			UIScrollBarVertical scroll = new UIScrollBarVertical();
			scroll.fromJSON(scrollbarData, true);
			this.scrollbar = scroll;
			this.addElement(scroll, true);
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) p_obj["addToPane"]))
		{
			UIContainer paneContent = new UIContainer(true);
			// The one-argument overload puts the content inside the scrolling pane.
			this.addElement(paneContent);
			paneContent.fromJSON(p_obj["addToPane"] as System.Collections.Hashtable, true);
			this.refreshPosition();
		}
	}

	public virtual void addElement(UIElement p_element, bool p_normal)
	{
		if (p_normal)
		{
			base.addElement(p_element);
		}
		else
		{
			this.m_pane.addElement(p_element);
		}
	}

	public override void addElement(UIElement p_element)
	{
		this.addElement(p_element, false);
	}

	public virtual void calculateMaxHeight()
	{
		for (int i = 0; i < this.m_pane.numChildren; i++)
		{
			UIContainer curr = this.m_pane.getChildAt(i);
			this.calculateMaxHeight(curr);
		}
	}

	/// <summary>
	/// Grows m_totalHeight when a container's bottom (its top offset from the pane plus its height)
	/// passes the current range plus the view height; it never shrinks it, and it recurses into all
	/// children.
	/// </summary>
	public virtual void calculateMaxHeight(UIContainer p_container)
	{
		float teleY = p_container.rect.y - this.m_pane.rect.y;
		float rectH = p_container.rect.height + teleY;
		if (!((double) rectH <= (double) (this.m_totalHeight + this.m_viewArea.rect.height)))
		{
			// Example: view 400, range 0 and a child at 300 with height 250 give bottom 550, range
			// 150 and a window of 400 / 550 ≈ 0.73.
			this.m_lowerBound = rectH;
			this.m_totalHeight = rectH - this.m_viewArea.rect.height;
			if (!((double) this.m_viewArea.rect.height <= (double) this.m_lowerBound))
			{
				this.m_lowerBound = teleY;
			}
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_scroll))
			{
				float scrollWindow = (double) this.m_viewArea.rect.height <= (double) rectH ? this.m_viewArea.rect.height / this.m_lowerBound : (float) 0.99;
				this.m_scroll.windowPercent = scrollWindow;
			}
		}
		for (int i = 0; i < p_container.numChildren; i++)
		{
			UIContainer child = p_container.getChildAt(i);
			this.calculateMaxHeight(child);
		}
	}

	public override void update()
	{
		base.update();
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object) null, (object) this.m_scroll))
		{
			// Percent is how far the pane has moved over the range: realY -75 with range 150 gives
			// 0.5.
			float yy = this.m_viewArea.rect.height;
			float maxP = this.m_totalHeight;
			float percentY = -this.m_pane.realY / maxP;
			this.m_scroll.percent = percentY;
		}
	}

	/// <summary>
	/// Adds the fling only while a drag is active, then always checks whether to bounce.
	/// </summary>
	private void fling(float p_velocity)
	{
		UISwipePane self = this;
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(this.m_canSlide))
		{
			this.m_pane.y = this.m_pane.y + p_velocity / UIElement.getRealYFactor();
		}
		self.bounceBack();
	}

	private void bounceBack(UnityEngine.Vector2 p_delta)
	{
		UISwipePane self = this;
		self.bounceBack();
	}

	/// <summary>
	/// Checks m_canSlide before the edges, then tweens over 0.5 s to 0 when pulled down or to
	/// -m_totalHeight when pushed past the end, dividing the target by the real Y factor as drag
	/// does.
	/// </summary>
	private void bounceBack()
	{
		UISwipePane self = this;
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(this.m_canSlide) && self.isOverEdges())
		{
			float factor2 = UIElement.getRealYFactor();
			float maxY = (float) ((!((double) this.m_pane.realY <= 0)) ? 0 : -this.m_totalHeight);
			maxY /= factor2;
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
	/// True when the pane is below its top position (realY &gt; 0) or above -m_totalHeight.
	/// </summary>
	private bool isOverEdges()
	{
		int returns;
		if (!((double) this.m_pane.realY <= (double) 0))
		{
			returns = 1;
		}
		else
		{
			float maxY = -this.m_totalHeight;
			returns = ((double) this.m_pane.realY >= (double) maxY) ? 0 : 1;
		}
		return returns != 0;
	}

	private void drag(UnityEngine.Vector2 p_delta)
	{
		float dY = p_delta.y / UIElement.getRealYFactor();
		this.m_pane.y = this.m_pane.y + dY;
		this.m_canSlide = true;
	}

	/// <summary>
	/// Only stores the reference, and only if it is a UIScrollBarVertical; no link back to this
	/// pane is set.
	/// </summary>
	public virtual object scrollbar
	{
		set
		{
			this.m_scroll = value as UIScrollBarVertical;
		}
	}

	public virtual UIContainer pane
	{
		get
		{
			return this.m_pane;
		}
	}

	public virtual float totalHeight
	{
		get
		{
			return this.m_totalHeight;
		}
		set
		{
			this.m_totalHeight = value;
		}
	}

	/// <summary>
	/// Caps the width at 1.5 × the screen height before converting. Example: 1920×1080 gives width
	/// 1620, notchX 1080 × 960 / 1620 = 640, and height 400 becomes 400 × 1620 / 960 − 640 + 640 =
	/// 675.
	/// </summary>
	public virtual void autoFixMaxHeight(float height)
	{
		float screenW = (float) Screen.width;
		float screenH = (float) Screen.height;
		if (!((double) screenW <= (double) (1.5f * screenH)))
		{
			screenW = 1.5f * screenH;
		}
		float notchX = screenH * 960f / screenW;
		float convHeight = height * screenW / 960f - notchX + 640f;
		this.m_totalHeight = convHeight;
	}
}
