/*
 * Builds a horizontally scrolling list from a JSON description and keeps a fixed pool of slot
 * containers filled from a data array. fromJSON creates a view area holding a pane, clones the
 * prototype once per slot (sets × draw points) onto the pane, and wires a swipe area's drag, fail
 * and fling callbacks to move the pane. After the data and item callback are set, draw fills the
 * slots, calling the callback with (datum, set, point). In free mode, update compares the pane
 * offset with m_drawSet and moves one set of containers from one end of m_hitTargets to the other
 * through shiftRight or shiftLeft. In moveOne mode, drags instead tween the pane by one page.
 * m_dataMap records which data index each container last showed.
 */
using UnityScript;

using UnityScript.Lang;

using System;

using System.Linq;



using System.Collections;



using System.Reflection.Emit;


using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class UISwipeList : UIContainer
{
	[NonSerialized]
	protected static string DELIMITER = ".";

	[NonSerialized]
	protected static string DELIMITER2 = ",";

	/// <summary>
	/// Number of extra slot sets created beyond the visible count; replaced by maxPage - 1 whenever
	/// maxPage is given.
	/// </summary>
	protected int PADDING = 4;

	protected bool m_skipParentUpdate;

	protected UnityScript.Lang.Array m_data;

	protected Boo.Lang.ICallable m_callback;

	protected Boo.Lang.ICallable m_moveOneCallback;

	protected Boo.Lang.ICallable m_startMoveOneCallback;

	protected UISwipeArea m_swipeArea;

	protected UIViewArea m_viewArea;

	protected UIContainer m_pane;

	protected float m_originalX;

	protected UnityScript.Lang.Array m_hitTargets;

	/// <summary>
	/// Maps each slot container to the data index it last drew, including out-of-range indices for
	/// hidden slots; getIndex reads it.
	/// </summary>
	protected Hashtable m_dataMap = new Hashtable();

	/// <summary>
	/// After fromJSON this holds the full stride of one set: prototype width + configured
	/// separation + largest draw point x.
	/// </summary>
	protected float m_separation;

	protected int m_moveOnePage;

	protected bool m_centering;

	protected Hashtable m_prototype;

	/// <summary>
	/// Offsets within one set; a set holds one container per draw point, so a datum's index is set
	/// * count + point.
	/// </summary>
	protected UnityScript.Lang.Array m_drawPoints;

	protected bool m_moveOne;

	protected int m_currIndex;

	protected int m_currMoveOnePage;

	protected int m_maxPage;

	/// <summary>
	/// Set nearest the current pane offset, written by update and isOverEdges; bounceBack snaps the
	/// pane to it.
	/// </summary>
	protected int m_currSet;

	protected int m_numElements;

	protected int m_remainder;

	protected int m_deltaX;

	/// <summary>
	/// Count of sets shifted from the front of m_hitTargets to the back; shiftRight increments it,
	/// while callers of shiftLeft decrement it.
	/// </summary>
	protected int m_drawSet;

	protected bool m_canSlide;

	protected bool m_isMoveOneTween;

	protected bool m_isClicked;

	protected bool m_isMoveUped;

	protected float m_moveDis;

	protected int m_moveSpeed = 5;

	protected bool m_canMoveLeft = true;

	protected bool m_canMoveRight;

	protected bool m_startMove;

	public UISwipeList() : base(true)
	{
	}

	public override  void  fromJSON(Hashtable p_obj, bool p_isChild)
	{
		Hashtable hashtable = p_obj["swipeArea"] as Hashtable;
		Hashtable hashtable2 = p_obj["viewArea"] as Hashtable;
		if (!(null == p_obj["preservePos"]))
		{
			m_preservePosition = bool.Parse(p_obj["preservePos"].ToString());
		}
		// A parent's preservePos overrides the JSON value.
		if (m_parent != null)
		{
			m_preservePosition = ((UIElement)m_parent).preservePos;
		}
		if (!(null == p_obj["moveOne"]))
		{
			m_moveOne = bool.Parse(p_obj["moveOne"].ToString());
		}
		if (!(null == p_obj["maxPage"]))
		{
			m_maxPage = UnityBuiltins.parseInt(p_obj["maxPage"].ToString());
			// maxPage also resizes the padding, so more pages means more pre-built slot sets.
			PADDING = m_maxPage - 1;
		}
		m_viewArea = new UIViewArea();
		m_viewArea.fromJSON(hashtable2, true);
		m_pane = new UIContainer(true);
		((UIElement)m_pane).preservePos = m_preservePosition;
		// The pane starts at the negative of the view area's position; that x becomes m_originalX,
		// the zero point for every scroll offset.
		m_viewArea.addElement((UIElement)m_pane);
		((UIElement)m_pane).x = -((UIElement)m_viewArea).x;
		((UIElement)m_pane).y = -((UIElement)m_viewArea).y;
		m_originalX = ((UIElement)m_pane).x;
		((UIContainer)this).addElement((UIElement)m_viewArea);
		m_prototype = p_obj["prototype"] as Hashtable;
		m_separation = UnityBuiltins.parseFloat(p_obj["separation"].ToString());
		if (!(null == p_obj["centering"]))
		{
			m_centering = bool.Parse(p_obj["centering"].ToString());
		}
		// drawPoints must be present; the largest x among them is folded into the stride below.
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(p_obj["drawPoints"] as ArrayList).ToArray();
		float num = 0f;
		m_drawPoints = new UnityScript.Lang.Array();
		for (int i = 0; i < array.length; i++)
		{
			Vector2 val = default(Vector2);
			Vector2 val2 = val;
			Hashtable hashtable3 = array[i] as Hashtable;
			val2.x = UnityBuiltins.parseFloat(hashtable3["x"].ToString());
			val2.y = UnityBuiltins.parseFloat(hashtable3["y"].ToString());
			m_drawPoints.push((object)val2);
			num = Mathf.Max(num, val2.x);
		}
		// Example: width 100, separation 10, max point x 20 gives stride 130. View width 470:
		// 80/130 ≈ 0.615, so m_remainder rounds to 1 and m_numElements becomes floor(3.6) + 1 = 4;
		// at width 400 the fraction is 0.077, giving remainder 0 and three elements.
		float num2 = UnityBuiltins.parseFloat(m_prototype["width"].ToString()) + m_separation + num;
		m_separation = num2;
		float num3 = ((UIElement)m_viewArea).width % num2 / num2;
		m_remainder = (int)Mathf.Round(num3);
		m_numElements = (int)Mathf.Floor(((UIElement)m_viewArea).width / num2);
		if (!(num3 <= 0.5f))
		{
			m_numElements++;
		}
		m_hitTargets = new UnityScript.Lang.Array();
		// Each container sits at its draw point shifted by one stride per set, and its name gets
		// ".set,point" appended, which the protected draw parses later.
		for (int j = 0; j < m_numElements + PADDING; j++)
		{
			for (int k = 0; k < m_drawPoints.length; k++)
			{
				Vector2 val3 = (Vector2)m_drawPoints[k];
				UIContainer uIContainer = UIContainer.createUI(m_prototype, true, true);
				((UIElement)uIContainer).x = val3.x + m_separation * (float)j;
				((UIElement)uIContainer).y = val3.y;
				renameChildren(uIContainer, j, k);
				m_hitTargets.push((object)uIContainer);
				m_pane.addElement((UIElement)uIContainer);
			}
		}
		m_swipeArea = new UISwipeArea();
		m_swipeArea.fromJSON(hashtable, true);
		// Drags move the pane; fail and fling both end in bounceBack; the swipe handler does
		// nothing.
		m_swipeArea.addDragCallback(new CallableMethod(p_args => drag((Vector2)p_args[0])));
		m_swipeArea.addSwipeCallback(new CallableMethod(p_args => swipe((Vector2)p_args[0])));
		m_swipeArea.addFailCallback(new CallableMethod(p_args => bounceBack((Vector2)p_args[0])));
		m_swipeArea.addFlingCallback(new CallableMethod(p_args => fling(Convert.ToSingle(p_args[0]))));
		((UIContainer)this).addElement((UIElement)m_swipeArea);
		base.fromJSON(p_obj, false);
		m_drawSet = 0;
		m_currSet = 0;
	}

	private  void  click(Vector2 p_pos)
	{
		m_isClicked = true;
	}

	private  void  mouseUp()
	{
		m_isMoveUped = true;
	}

	public  override  void  update()
	{
		base.update();
		if (m_skipParentUpdate)
		{
			return;
		}
		if (null == m_data)
		{
			return;
		}
		// Sets scrolled past the origin: a pane 260 left of m_originalX with stride 130 gives 2.0.
		double num = (0f - ((UIElement)m_pane).x + m_originalX) / m_separation;
		int num2 = (int)Mathf.Floor((float)num);
		int num3 = (int)Mathf.Ceil((float)num);
		// Highest allowed draw set. Example: 20 items, 2 points, 3 elements gives 10 - 2 = 8, then
		// 7 because 20 divides evenly.
		int num4 = m_data.length / m_drawPoints.length - (m_numElements - 1);
		if (m_data.length % m_drawPoints.length == 0)
		{
			num4--;
		}
		int num5 = Mathf.Min(Mathf.Max((int)num, 0), num4);
		// Direction comes from the sign of the last drag delta, and at most one set is shifted per
		// update call.
		if (m_drawSet != num5)
		{
			bool flag = m_deltaX < 0;
			UIContainer uIContainer = null;
			Vector2 val = default(Vector2);
			UIContainer uIContainer2 = m_hitTargets[m_hitTargets.length - 1] as UIContainer;
			UIContainer uIContainer3 = m_hitTargets[0] as UIContainer;
			if (flag)
			{
				// Dragging left shifts right only once the first container has left the view
				// entirely (rect.x at or below -width).
				if (!(((UIElement)uIContainer3).rect.x > -((UIElement)uIContainer3).rect.width) && m_drawSet < num4)
				{
					shiftRight();
				}
			}
			else
			{
				float num6 = ((UIElement)m_viewArea).rect.x + ((UIElement)m_viewArea).rect.width;
				if (!(((UIElement)uIContainer2).rect.x <= num6) && m_drawSet > 0)
				{
					shiftLeft();
					// shiftLeft does not change m_drawSet itself, so each caller decrements it
					// afterward.
					m_drawSet--;
				}
			}
			m_currSet = num2;
		}
	}

	public  virtual  bool  canSwitchLight()
	{
		// Needs both the click and mouse-up flags plus a nonzero last drag delta.
		return m_isClicked && m_isMoveUped && m_deltaX != 0;
	}

	public  virtual  MoveDirection  moveDirection()
	{
		MoveDirection result;
		if (m_isClicked && m_isMoveUped)
		{
			Debug.Log(RuntimeServices.op_Addition("m_deltaX:", m_deltaX));
			// A positive delta reports LEFT, a negative one RIGHT, and zero NONE.
			result = ((m_deltaX <= 0) ? ((m_deltaX >= 0) ? MoveDirection.NONE : MoveDirection.RIGHT) : MoveDirection.LEFT);
		}
		else
		{
			result = MoveDirection.NONE;
		}
		return result;
	}

	public  virtual  void  shiftRight()
	{
		UIContainer uIContainer = m_hitTargets[m_hitTargets.length - 1] as UIContainer;
		UIContainer uIContainer2 = m_hitTargets[0] as UIContainer;
		UIContainer uIContainer3 = null;
		Vector2 val = default(Vector2);
		// Each front container moves one stride past the last set while keeping its own draw point
		// offset. Example: last container x 520 with last point x 20 gives base 500, so point x 0
		// lands at 630.
		for (int i = 0; i < m_drawPoints.length; i++)
		{
			val = (Vector2)m_drawPoints[i];
			object obj = m_hitTargets.shift();
			if (!(obj is UIContainer))
			{
				obj = RuntimeServices.Coerce(obj, typeof(UIContainer));
			}
			uIContainer3 = (UIContainer)obj;
			((UIElement)uIContainer3).x = ((UIElement)uIContainer).x - ((Vector2)m_drawPoints[m_drawPoints.length - 1]).x + val.x + m_separation;
			draw(uIContainer3, i, 1);
			m_hitTargets.push((object)uIContainer3);
		}
		m_drawSet++;
	}

	public  virtual  void  shiftLeft()
	{
		UIContainer uIContainer = m_hitTargets[m_hitTargets.length - 1] as UIContainer;
		UIContainer uIContainer2 = m_hitTargets[0] as UIContainer;
		UIContainer uIContainer3 = null;
		Vector2 val = default(Vector2);
		// Walks the draw points backward, popping from the end and unshifting, so the new front
		// set keeps its point order.
		for (int num = m_drawPoints.length - 1; num >= 0; num--)
		{
			val = (Vector2)m_drawPoints[num];
			object obj = m_hitTargets.pop();
			if (!(obj is UIContainer))
			{
				obj = RuntimeServices.Coerce(obj, typeof(UIContainer));
			}
			uIContainer3 = (UIContainer)obj;
			((UIElement)uIContainer3).x = ((UIElement)uIContainer2).x - ((Vector2)m_drawPoints[0]).x + val.x - m_separation;
			draw(uIContainer3, num, -1);
			m_hitTargets.unshift((object)uIContainer3, new object[0]);
		}
	}

	public  override  void  render()
	{
		base.render();
	}

	public  virtual  void  reset()
	{
		((UIElement)m_pane).x = m_originalX;
		// Returns the pane to its origin and undoes every recorded shift so the pool again starts
		// at set 0.
		while (m_drawSet > 0)
		{
			shiftLeft();
			m_drawSet--;
		}
	}

	public  virtual  void  draw()
	{
		draw(0);
	}

	/// <summary>
	/// Slots are filled in pool order starting at data index p_index; slots past the data end are
	/// hidden but still mapped. Nothing is drawn until both data and callback are set.
	/// </summary>
	public  virtual  void  draw(int p_index)
	{
		if (null == m_data)
		{
			return;
		}
		if (null == m_callback)
		{
			return;
		}
		for (int i = 0; i < m_numElements + PADDING; i++)
		{
			for (int j = 0; j < m_drawPoints.length; j++)
			{
				int num = p_index + i * m_drawPoints.length + j;
				int num2 = i * m_drawPoints.length + j;
				UIContainer uIContainer = null;
				if (num2 >= 0 && num2 < m_hitTargets.length)
				{
					uIContainer = m_hitTargets[num2] as UIContainer;
				}
				if (num < m_data.length && num >= 0 && !(uIContainer == null))
				{
					uIContainer.visible = true;
					m_dataMap[uIContainer] = num;
					m_callback.Call(new object[] { m_data[num], i, j });
				}
				else if (!(uIContainer == null))
				{
					uIContainer.visible = false;
					m_dataMap[uIContainer] = num;
				}
				uIContainer = null;
			}
		}
	}

	public  virtual  void  redraw()
	{
		// Shifts the whole pool left, decrementing m_drawSet each time, then shifts it right the
		// same number of times, redrawing every container.
		for (int i = 0; i < m_numElements + PADDING; i++)
		{
			shiftLeft();
			m_drawSet--;
		}
		for (int j = 0; j < m_numElements + PADDING; j++)
		{
			shiftRight();
		}
	}

	protected  virtual  void  draw(UIContainer p_container, int p_drawPoint, int p_direction)
	{
		// Direction 1 gives drawSet * points + hitTargets.length + point + 1 (drawSet 0, 2 points,
		// 10 targets, point 0 gives 11). Direction -1 gives (drawSet - 1) * points + point, which
		// is why shiftLeft callers decrement afterward.
		int index = (p_direction != 1) ? ((p_direction != -1) ? 0 : (((m_drawSet - 1) * m_drawPoints.length) + p_drawPoint)) : ((m_drawSet * m_drawPoints.length) + m_hitTargets.length + p_drawPoint + 1);
		string name = p_container.name;
		// Parses the suffix added by renameChildren: "item.3,1" yields set 3 and point 1, so the
		// callback receives the container's original slot, not its new position.
		int comma = name.LastIndexOf(DELIMITER2);
		int dot = name.LastIndexOf(DELIMITER, comma);
		int setNum = UnityBuiltins.parseInt(name.Substring(dot + 1, comma - dot - 1));
		int drawPointNum = UnityBuiltins.parseInt(name.Substring(comma + 1));
		if (index < m_data.length && index >= 0)
		{
			p_container.visible = true;
			m_callback.Call(new object[] { m_data[index], setNum, drawPointNum });
		}
		else
		{
			p_container.visible = false;
		}
		m_dataMap[p_container] = index;
	}

	public  virtual  int  getIndex(UIContainer p_container)
	{
		// A container never drawn has no entry; the null lookup then fails on ToString.
		return UnityBuiltins.parseInt(m_dataMap[p_container].ToString());
	}

	public  override  void  dispose()
	{
		dispose(false);
	}

	/// <summary>
	/// The pane lives inside the view area, so disposing the view area covers it.
	/// </summary>
	public  override  void  dispose(bool p_deep)
	{
		m_data = null;
		m_callback = null;
		if (!(null == m_swipeArea))
		{
			((UIContainer)m_swipeArea).dispose(p_deep);
			m_swipeArea = null;
		}
		if (!(null == m_viewArea))
		{
			m_viewArea.dispose(p_deep);
			m_viewArea = null;
		}
		m_drawPoints = null;
		m_prototype = null;
		base.dispose(p_deep);
	}

	private  void  swipe(Vector2 p_delta)
	{
	}

	protected  virtual  void  drag(Vector2 p_delta)
	{
		// Drag distance is divided by UIElement.XFactor. Free mode moves the pane directly and
		// flags a pending bounce.
		float num = p_delta.x / UIElement.XFactor;
		if (!m_moveOne)
		{
			((UIElement)m_pane).x = ((UIElement)m_pane).x + num;
			m_deltaX = (int)num;
			m_canSlide = true;
		}
		else
		{
			// moveOne: a positive delta tweens to the previous page and a negative one to the
			// next, within 0 to maxPage - 1; a running tween blocks another. The start callback
			// fires on every moveOne drag, even when no tween starts.
			if (!(num <= 0f) && m_currMoveOnePage > 0 && !m_isMoveOneTween)
			{
				m_isMoveOneTween = true;
				m_pane.tweenTo(0.5f, 0f, (UnityScript.Lang.Array)new Boo.Lang.Hash[1]
				{
					new Boo.Lang.Hash
					{
						{
							"target",
							TargetVar.X
						},
						{
							"value",
							-(m_currMoveOnePage - 1) * m_separation + m_originalX
						}
					}
				}, new CallableMethod(p_args => moveRightFinish()), 1);
			}
			else if (!(num >= 0f) && m_currMoveOnePage < m_maxPage - 1 && !m_isMoveOneTween)
			{
				m_isMoveOneTween = true;
				m_pane.tweenTo(0.5f, 0f, (UnityScript.Lang.Array)new Boo.Lang.Hash[1]
				{
					new Boo.Lang.Hash
					{
						{
							"target",
							TargetVar.X
						},
						{
							"value",
							-(m_currMoveOnePage + 1) * m_separation + m_originalX
						}
					}
				}, new CallableMethod(p_args => moveLeftFinish()), 2);
			}
			if (null != m_startMoveOneCallback)
			{
				m_startMoveOneCallback.Call(new object[0]);
			}
		}
	}

	public  virtual  void  startFrom(int p_index)
	{
		m_isMoveOneTween = true;
		// m_deltaX is set to target minus current x, so update shifts in the right direction while
		// the tween runs.
		m_deltaX = (int)((float)(-p_index) * m_separation + m_originalX - ((UIElement)m_pane).x);
		m_pane.tweenTo(0.5f, 0f, (UnityScript.Lang.Array)new Boo.Lang.Hash[1]
		{
			new Boo.Lang.Hash
			{
				{
					"target",
					TargetVar.X
				},
				{
					"value",
					(float)(-p_index) * m_separation + m_originalX
				}
			}
		});
	}

	public  virtual  void  moveLeft()
	{
		// A positive delta, so in moveOne mode this goes to the previous page.
		drag(new Vector2(1f, 0f));
	}

	public  virtual  void  moveRight()
	{
		drag(new Vector2(-1f, 0f));
	}

	protected  virtual  void  moveLeftFinish()
	{
		// Page count uses float division: 7 items over 2 points gives 4 pages, so the page
		// advances only while below 3. The pane has already tweened either way.
		int num = (int)Mathf.Ceil((float)m_data.length / m_drawPoints.length);
		if (m_currMoveOnePage < num - 1)
		{
			m_currMoveOnePage++;
			if (!(null == m_moveOneCallback))
			{
				m_moveOneCallback.Call(new object[] { m_currMoveOnePage, 1 });
			}
		}
		m_isMoveOneTween = false;
	}

	protected  virtual  void  moveRightFinish()
	{
		if (m_currMoveOnePage > 0)
		{
			m_currMoveOnePage--;
			if (!(null == m_moveOneCallback))
			{
				m_moveOneCallback.Call(new object[] { m_currMoveOnePage, -1 });
			}
		}
		m_isMoveOneTween = false;
	}

	private  void  bounceBack(Vector2 p_delta)
	{
		bounceBack();
	}

	protected  virtual  void  bounceBack()
	{
		if (isOverEdges() && m_canSlide)
		{
			// Snaps only after a free-mode drag and only when isOverEdges reports the pane past
			// either end.
			int num = m_currSet;
			if (m_currSet < 0 && m_data.length < m_numElements)
			{
				num = 0;
			}
			m_canSlide = false;
			m_pane.tweenTo(0.5f, 0f, (UnityScript.Lang.Array)new Boo.Lang.Hash[1]
			{
				new Boo.Lang.Hash
				{
					{
						"target",
						TargetVar.X
					},
					{
						"value",
						-num * m_separation + m_originalX
					}
				}
			}, (Boo.Lang.ICallable)null, 2);
		}
	}

	protected  virtual  void  fling(float p_velocity)
	{
		// The fling velocity is applied once as a distance, then the pane is snapped back if
		// needed.
		if (m_canSlide && !m_moveOne)
		{
			((UIElement)m_pane).x = ((UIElement)m_pane).x + p_velocity / UIElement.XFactor;
		}
		bounceBack();
	}

	protected  virtual  bool  isOverEdges()
	{
		double num = (0f - ((UIElement)m_pane).x + m_originalX) / m_separation;
		int num2 = (int)Mathf.Floor((float)num);
		int num3 = (int)Mathf.Ceil((float)num);
		// The last allowed set is the pages less the visible elements, adjusted by the remainder
		// and by an even division.
		int num4 = (int)Mathf.Ceil(m_data.length / m_drawPoints.length);
		int num5 = num4 - (numElements - 1 - m_remainder);
		if (m_data.length % m_drawPoints.length == 0)
		{
			num5--;
		}
		bool result;
		// Past either end, m_currSet is clamped to that end and true is returned; otherwise
		// m_currSet is set to the floor or ceiling set and false is returned.
		if (num2 < 0)
		{
			m_currSet = 0;
			result = true;
		}
		else if (num3 > num5)
		{
			m_currSet = num5;
			result = true;
		}
		else
		{
			if (!(num - num2 <= 0.5f))
			{
				m_currSet = num2;
			}
			else
			{
				m_currSet = num3;
			}
			result = false;
		}
		return result;
	}

	private  void  renameChildren(UIContainer p_object, int p_set, int p_point)
	{
		// Recurses through every descendant so each child's name carries the same ".set,point"
		// suffix.
		string text = ((UIElement)p_object).name;
		((UIElement)p_object).name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, DELIMITER), p_set), DELIMITER2), p_point);
		for (int i = 0; i < p_object.numChildren; i++)
		{
			UIContainer childAt = p_object.getChildAt(i);
			renameChildren(childAt, p_set, p_point);
		}
	}

	public  virtual  object  getDataByIndex(int p_index)
	{
		// Returns null when there is no data or the index is out of range.
		return (!(null == m_data) && p_index >= 0 && p_index < m_data.length) ? m_data[p_index] : null;
	}

	public  virtual  int  drawSet
	{
		get
		{
			return this.m_drawSet;
		}
		set
		{
			this.m_drawSet = value;
		}
	}

	public  virtual  int  currSet
	{
		get
		{
			return m_currSet;
		}
	}

	public  virtual  int  numHitTargets
	{
		get
		{
			// Counts slot sets, not containers; multiply by numItems for the container count.
			return m_numElements + PADDING;
		}
	}

	public  virtual  int  numElements
	{
		get
		{
			return m_numElements;
		}
	}

	public  virtual  int  numItems
	{
		get
		{
			// Containers per set, i.e. the draw point count.
			return m_drawPoints.length;
		}
	}

	public  virtual  UnityScript.Lang.Array  data
	{
		get
		{
			return this.m_data;
		}
		set
		{
			this.m_data = value;
		}
	}

	public  virtual  object  callback
	{
		set
		{
			// Any value is coerced to a Boo callable; it receives (datum, set, point).
			this.m_callback = (Boo.Lang.ICallable)RuntimeServices.Coerce(value, typeof(Boo.Lang.ICallable));
		}
	}

	public  virtual  object  moveOneCallback
	{
		set
		{
			this.m_moveOneCallback = (Boo.Lang.ICallable)RuntimeServices.Coerce(value, typeof(Boo.Lang.ICallable));
		}
	}

	public  virtual  object  startMoveOneCallback
	{
		set
		{
			this.m_startMoveOneCallback = (Boo.Lang.ICallable)RuntimeServices.Coerce(value, typeof(Boo.Lang.ICallable));
		}
	}

	public  virtual  float  moveDis
	{
		get
		{
			return m_moveDis;
		}
	}

	public  virtual  Hashtable  prototype
	{
		get
		{
			return m_prototype;
		}
	}

	public  virtual  bool  canMoveLeft
	{
		get
		{
			return this.m_canMoveLeft;
		}
		set
		{
			this.m_canMoveLeft = value;
		}
	}

	public  virtual  bool  canMoveRight
	{
		get
		{
			return this.m_canMoveRight;
		}
		set
		{
			this.m_canMoveRight = value;
		}
	}

	public  virtual  bool  startMove
	{
		get
		{
			return this.m_startMove;
		}
		set
		{
			this.m_startMove = value;
		}
	}

	public  virtual  int  currMoveOnePage
	{
		get
		{
			return m_currMoveOnePage;
		}
	}

	public  virtual  object  maxPage
	{
		set
		{
			// Slots already built in fromJSON are not rebuilt when this changes PADDING.
			m_maxPage = RuntimeServices.UnboxInt32(value);
			PADDING = m_maxPage - 1;
		}
	}

	/// <summary>
	/// Adapts a lambda to Boo's ICallable so this class's methods can serve as swipe area and tween
	/// callbacks; Call always returns null.
	/// </summary>
	private sealed class CallableMethod : Boo.Lang.ICallable
	{
		private readonly Action<object[]> m_method;

		public CallableMethod(Action<object[]> p_method)
		{
			m_method = p_method;
		}

		public object Call(object[] p_args)
		{
			m_method(p_args);
			return null;
		}
	}
}
