/*
 * Shows a list of containers that scrolls endlessly over its data by wrapping around from the last
 * item back to the first. Each container's data index is kept in m_dataMap. update() moves a whole
 * column of containers from one end of m_hitTargets to the other when a gap opens at either edge.
 * Drags move items at once, while single steps and snapping use 0.3-second tweens that finish in
 * correctPosition and then bounceBack. m_isMoveOneTween blocks drags and further steps until
 * resetItem clears it. m_isDragTween marks an active drag so that fling acts.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang.Runtime;

using Object = System.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UILoopSwipeList : UISwipeList
{
	public UILoopSwipeList() : base()
	{
		m_canBounce = true;
		m_tempPosition = new Hashtable();
		m_isMoveOneTween = false;
		m_isDragTween = false;
	}
	
	/// <summary>
	/// Returns the containers that overlap the span from m_originalX to the right edge of the view.
	/// The loop stops at the first container that starts at or past that edge, which is correct
	/// only while m_hitTargets stays ordered left to right; shiftLeft and shiftRight keep that
	/// order.
	/// </summary>
	public virtual Array getShowItem()
	{
		Array itmes = new Array();
		int i = 0;
		for (i=0; i<m_hitTargets.length; i=(i+1))
		{
			UIContainer item = (m_hitTargets[i] as UIContainer);
			if ((!(((item.realX + item.rect.width) < m_originalX)) && !((item.realX >= (m_viewArea.realX + m_viewArea.rect.width)))))
			{
				itmes.Add(item);
			}
			else
			{
				if (!(item.realX < (m_viewArea.realX + m_viewArea.rect.width)))
				{
					break;
				}
			}
		}
		return itmes;
	}
	
	public override void moveLeft()
	{
		// Ignored while a step or a drag is running, so steps never stack; the tween ends in
		// moveLeftFinish and then bounceBack.
		if ((m_isMoveOneTween || m_isDragTween))
		{
			return;
		}
		m_isMoveOneTween = true;
		tweenItem(-m_separation, new ActionCallback(this.moveLeftFinish));
	}
	
	public override void moveRight()
	{
		if ((m_isMoveOneTween || m_isDragTween))
		{
			return;
		}
		m_isMoveOneTween = true;
		tweenItem(m_separation, new ActionCallback(this.moveRightFinish));
	}
	
	protected override void moveLeftFinish()
	{
		bounceBack();
	}
	
	protected override void moveRightFinish()
	{
		bounceBack();
	}
	
	/// <summary>
	/// Always passes false for p_isChild, whatever the caller gave.
	/// </summary>
	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, false);
	}
	
	public override void update()
	{
		m_skipParentUpdate = true;
		base.update();
		if ((null == m_data))
		{
			return;
		}
		// The check is skipped during a step tween. If the first container has reached
		// m_originalX, the left side is empty and a column is pulled from the back. If the last
		// container starts inside the view, a column is pulled from the front. Both cases assume
		// m_hitTargets is not empty once data is set.
		if (!(m_isMoveOneTween))
		{
			UIContainer first = (m_hitTargets[0] as UIContainer);
			UIContainer last = (m_hitTargets[(m_hitTargets.length - 1)] as UIContainer);
			if (!(first.realX < m_originalX))
			{
				shiftLeft();
			}
			else
			{
				if (!(last.realX > (m_viewArea.realX + m_viewArea.rect.width)))
				{
					shiftRight();
				}
			}
		}
	}
	
	public override void shiftRight()
	{
		UIContainer last = (m_hitTargets[(m_hitTargets.length - 1)] as UIContainer);
		UIContainer first = (m_hitTargets[0] as UIContainer);
		UIContainer pusher = null;
		Vector2 drawPoint = new Vector2();
		// Wraps the index: with 5 data items and the last container showing index 4, i becomes 5
		// and wraps to 0.
		int i = (getIndex(last) + 1);
		if ((i >= m_data.length))
		{
			i = 0;
		}
		else
		{
			if ((i < 0))
			{
				i = (m_data.length - 1);
			}
		}
		// Moves one container per draw point from the front to the back. All of them get the same
		// x, one separation right of the old last item, and the same data index, so they form one
		// new column.
		for (int j = 0; j < m_drawPoints.length; j += 1)
		{
			drawPoint = (Vector2)m_drawPoints[j];
			object shifted = m_hitTargets.shift();
			if (!(shifted is UIContainer))
			{
				shifted = RuntimeServices.Coerce(shifted, typeof(UIContainer));
			}
			pusher = (UIContainer)shifted;
			m_dataMap[pusher] = i;
			pusher.x = (last.x + m_separation);
			draw(pusher, j, 1);
			m_hitTargets.push(pusher);
		}
	}
	
	public override void shiftLeft()
	{
		UIContainer last = (m_hitTargets[(m_hitTargets.length - 1)] as UIContainer);
		UIContainer first = (m_hitTargets[0] as UIContainer);
		UIContainer pusher = null;
		Vector2 drawPoint = new Vector2();
		// Mirrors shiftRight. The loop walks the draw points backwards and pops from the end, so
		// unshifting to the front keeps the column's internal order. An index of -1 wraps to the
		// last data item.
		int i = (getIndex(first) - 1);
		if ((i >= m_data.length))
		{
			i = 0;
		}
		else
		{
			if ((i < 0))
			{
				i = (m_data.length - 1);
			}
		}
		for (int j = (m_drawPoints.length - 1); 0 <= j; j += -1)
		{
			drawPoint = (Vector2)m_drawPoints[j];
			object popped = m_hitTargets.pop();
			if (!(popped is UIContainer))
			{
				popped = RuntimeServices.Coerce(popped, typeof(UIContainer));
			}
			pusher = (UIContainer)popped;
			m_dataMap[pusher] = i;
			pusher.x = (first.x - m_separation);
			draw(pusher, j, -1);
			m_hitTargets.unshift(pusher);
		}
	}
	
	protected override void drag(Vector2 p_delta)
	{
		if (!(m_isMoveOneTween))
		{
			// Converts the screen delta to UI units, moves every item at once, and stops any
			// running tweens so they do not fight the drag.
			float p_x = (p_delta.x / UIElement.XFactor);
			moveItem(p_x);
			m_deltaX = ((int)(p_x));
			m_isDragTween = true;
			m_canBounce = true;
			wipeItemTween();
		}
	}
	
	protected override void bounceBack()
	{
		// Finds the last container left of m_originalX and the first one at or right of it. If the
		// left one is farther away, the list shifts left by distToRight; otherwise it shifts right
		// by distToLeft. Example: left 30 away and right 70 away gives a tween of +30. If no such
		// pair exists, the list resets immediately.
		m_canBounce = false;
		UIContainer left = null;
		UIContainer right = null;
		for (int i = 0; i < m_hitTargets.length; i += 1)
		{
			UIContainer item = (m_hitTargets[i] as UIContainer);
			if ((! (item.x < m_originalX)))
			{
				right = item;
				break;
			}
			left = item;
		}
		float tempLength = 0f;
		float distToLeft = 0f;
		float distToRight = 0f;
		if ((null != left) && (null != right))
		{
			distToLeft = Math.Abs((left.x - m_originalX));
			distToRight = Math.Abs((right.x - m_originalX));
			if ((distToLeft > distToRight))
			{
				if ((0 != distToRight))
				{
					tweenItem(-distToRight, new ActionCallback(this.resetItem));
				}
				else
				{
					this.resetItem();
				}
			}
			else
			{
				if ((0 != distToRight))
				{
					tweenItem(distToLeft, new ActionCallback(this.resetItem));
				}
				else
				{
					this.resetItem();
				}
			}
		}
		else
		{
			this.resetItem();
		}
	}
	
	protected override void fling(float p_distance)
	{
		if (m_isDragTween)
		{
			float distance = (p_distance / UIElement.XFactor);
			// Acts only during a drag. Example: a fling of 0.4 UI units does not move the list and
			// instead snaps through bounceBack, if m_moveOne is set and bouncing is still allowed.
			if ((!(Math.Abs(distance) <= 0.5f)))
			{
				moveItem((p_distance / UIElement.XFactor));
			}
			else
			{
				if ((m_moveOne && m_canBounce))
				{
					bounceBack();
				}
			}
		}
	}
	
	/// <summary>
	/// A wrapping list has no edges, so the base never treats it as over one.
	/// </summary>
	protected override bool isOverEdges()
	{
		return false;
	}
	
	public override void draw(int p_index)
	{
		if ((null == m_data))
		{
			return;
		}
		if ((null == m_callback))
		{
			return;
		}
		// Fills m_numElements + PADDING rows of m_drawPoints.length containers. The data index is
		// p_index + row*columns + column, taken modulo the data length. Example: 7 items, 2
		// columns, p_index 5, row 1, column 1 gives 8, which wraps to 1. Math.Max guards against a
		// zero length. The callback receives the item, the row and the column.
		for (int i = 0; i < (m_numElements + PADDING); i += 1)
		{
			for (int j = 0; j < m_drawPoints.length; j += 1)
			{
				int index = ((p_index + (i * m_drawPoints.length)) + j);
				int hitIndex = ((i * m_drawPoints.length) + j);
				UIContainer container = null;
				if (((0 <= hitIndex) && (hitIndex < m_hitTargets.length)))
				{
					container = (m_hitTargets[hitIndex] as UIContainer);
				}
				if ((index >= m_data.length))
				{
					index = (index % Math.Max(1, m_data.length));
				}
				else
				{
					if ((index < 0))
					{
						index = (m_data.length - 1);
					}
				}
				if ((((index < m_data.length) && (0 <= index)) && (null != container)))
				{
					container.visible = true;
					m_dataMap[container] = index;
					m_callback.Call(new object[] { m_data[index], i, j });
				}
				else
				{
					if ((null != container))
					{
						container.visible = false;
						m_dataMap[container] = index;
					}
				}
				container = null;
			}
		}
	}
	
	/// <summary>
	/// Both directions read the index that shiftLeft or shiftRight already stored in m_dataMap,
	/// then wrap it into range.
	/// </summary>
	protected override void draw(UIContainer p_container, int p_drawPoint, int p_direction)
	{
		int index = 0;
		if ((p_direction == 1))
		{
			index = getIndex(p_container);
		}
		else
		{
			if ((p_direction == -1))
			{
				index = getIndex(p_container);
			}
		}
		if ((index >= m_data.length))
		{
			index = 0;
		}
		else
		{
			if ((index < 0))
			{
				index = (m_data.length - 1);
			}
		}
		// Reads two integers from the container name: the text between the last '.' and the last
		// ',', and the text after the last ','. They are passed to the callback in place of the
		// row and column.
		string name = p_container.name;
		int fromR = (name.LastIndexOf(".") + 1);
		int commaR = name.LastIndexOf(",");
		int fR = (commaR - fromR);
		int firstR = UnityScript.Lang.UnityBuiltins.parseInt(name.Substring(fromR, (fR)));
		int secondR = UnityScript.Lang.UnityBuiltins.parseInt(name.Substring((commaR + 1)));
		if (((index < m_data.length) && (0 <= index)))
		{
			p_container.visible = true;
			m_callback.Call(new object[] { m_data[index], firstR, secondR });
		}
		else
		{
			p_container.visible = false;
		}
		m_dataMap[p_container] = index;
	}
	
	private void moveItem(float p_x)
	{
		int i = 0;
		for (i = 0; i < m_hitTargets.length; i += 1)
		{
			UIContainer item = (m_hitTargets[i] as UIContainer);
			item.x = (item.x + p_x);
			item.scale = 1f;
		}
	}
	
	private void wipeItemTween()
	{
		for (int i = 0; i < m_hitTargets.length; i += 1)
		{
			UIContainer item = (m_hitTargets[i] as UIContainer);
			item.wipeTweens();
		}
	}
	
	/// <summary>
	/// Records each item's target x in m_tempPosition, then tweens every item. Only the last item's
	/// tween calls correctPosition, so the finish logic runs once per move.
	/// </summary>
	private void tweenItem(float p_x, Boo.Lang.ICallable p_onFinish)
	{
		m_tweenFinish = p_onFinish;
		float move = p_x;
		for (int i = 0; i < m_hitTargets.length; i += 1)
		{
			UIContainer item = (m_hitTargets[i] as UIContainer);
			item.scale = 1f;
			m_tempPosition[item] = (item.x + move);
			Boo.Lang.Hash tween = new Boo.Lang.Hash();
			tween.Add("target", TargetVar.X);
			tween.Add("value", (item.x + move));
			if ((i == (m_hitTargets.length - 1)))
			{
				item.tweenTo(0.3f, 0, new Array(new Object[] { tween }), new ActionCallback(this.correctPosition));
				p_onFinish = null;
			}
			else
			{
				item.tweenTo(0.3f, 0, new Array(new Object[] { tween }));
			}
		}
	}
	
	/// <summary>
	/// Snaps each item exactly to its recorded target, runs the stored finish callback, then
	/// empties the target table.
	/// </summary>
	private void correctPosition()
	{
		for (int i = 0; i < m_hitTargets.length; i += 1)
		{
			UIContainer item = (m_hitTargets[i] as UIContainer);
			if (null != m_tempPosition[item])
			{
				item.x = float.Parse(m_tempPosition[item].ToString());
			}
		}
		if (null != m_tweenFinish)
		{
			m_tweenFinish.Call(new object[0]);
		}
		m_tempPosition.Clear();
	}
	
	/// <summary>
	/// Ends any step or drag: clears both flags, stops tweens and notifies onFinish.
	/// </summary>
	private void resetItem()
	{
		m_isDragTween = false;
		m_isMoveOneTween = false;
		wipeItemTween();
		if (null != m_onFinish)
		{
			m_onFinish.Call(new object[0]);
		}
	}
	
	public virtual Boo.Lang.ICallable onFinish
	{
		get
		{
			return m_onFinish;
		}
		set
		{
			m_onFinish = value;
		}
	}
	
	private bool m_isDragTween;
	private bool m_canBounce;
	private Boo.Lang.ICallable m_onFinish;
	private Boo.Lang.ICallable m_tweenFinish;
	/// <summary>
	/// Maps each container to the x it should hold when the current tween ends.
	/// </summary>
	private Hashtable m_tempPosition;
}
