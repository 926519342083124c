/*
 * Implements a clickable, holdable and swipeable immediate-mode GUI button that is driven by
 * separate per-frame update and render calls. update reads the current Unity Event and the mouse
 * state. It records the pressed button in the shared static s_currButton and sets the m_clicked,
 * m_hold and m_swiped flags. render draws the button, then fires the matching callback lists and
 * clears the flags, so click, hold and swipe callbacks run on a render pass after the update that
 * detected them. Textures are loaded through loadImage, which remembers each texture so
 * dispose(true) can pass it to UIContainer.s_unloadResources.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UIButton : UIWindow
{
	/// <summary>
	/// The button that got the last MouseDown inside its rect, shared by all buttons so only that
	/// button turns the next MouseUp into a click; it is cleared on release and after swipe
	/// callbacks.
	/// </summary>
	[NonSerialized]
	public static UIButton s_currButton;

	/// <summary>
	/// Seconds a press must last before a hold-enabled button sets m_hold.
	/// </summary>
	[NonSerialized]
	protected static float HOLD_DELAY = 0.15f;

	/// <summary>
	/// Vertical distance from the press position, in screen pixels, that counts as a swipe; with a
	/// Y factor of 2 the pointer must move more than 100 pixels up or down.
	/// </summary>
	[NonSerialized]
	protected static float SWIPE_DELTA = 50f * UIElement.s_screenYFactor;

	protected string m_clickSound = "button_click";

	/// <summary>
	/// Each entry is called with the button as its only argument on click, in list order;
	/// addClickCallback can put an entry at the front.
	/// </summary>
	protected UnityScript.Lang.Array m_callbacks = new UnityScript.Lang.Array();

	protected UnityScript.Lang.Array m_holdCallbacks = new UnityScript.Lang.Array();

	protected UnityScript.Lang.Array m_swipeUpCallbacks = new UnityScript.Lang.Array();

	/// <summary>
	/// When set, this is called in update on release, and it stops the hold callbacks from running
	/// in render.
	/// </summary>
	protected ICallable m_holdupCallback;

	protected GUIStyle m_style = new GUIStyle();

	protected bool m_clicked;

	protected bool m_hold;

	protected bool m_swiped;

	/// <summary>
	/// Time.time of the last press, used to measure hold length; reset to zero after a holdup
	/// callback or while disabled.
	/// </summary>
	protected float m_time;

	[NonSerialized]
	protected static Vector2 s_lastPos;

	protected Texture2D m_overTexture;

	protected Texture2D m_normalTexture;

	/// <summary>
	/// Tracks whether the hover background has already been reset to the normal texture since the
	/// last press, so update swaps it only once per release.
	/// </summary>
	protected bool m_mouseUp = true;

	/// <summary>
	/// Textures loaded by loadImage, keyed by themselves and used as a set by dispose(true).
	/// </summary>
	protected Hashtable m_resourceList = new Hashtable();

	private bool m_animate;

	/// <summary>
	/// Target scale while pressed (shrinks to 90%); m_small is the resting scale.
	/// </summary>
	private float m_big = 0.9f;

	private float m_small = 1;

	/// <summary>
	/// Each animation step adds 0.3 of the distance to the target to the velocity, then keeps 70%
	/// of that velocity.
	/// </summary>
	private float m_spring = 0.3f;

	private float m_resistance = 0.7f;

	private float m_vX;

	private float m_vY;

	/// <summary>
	/// Current target scale, set to either m_big or m_small.
	/// </summary>
	private float m_multiple;

	private bool m_startAnimate;

	private bool m_selected;

	/// <summary>
	/// Scale actually drawn this frame, moved toward m_multiple by the spring.
	/// </summary>
	private float m_clickScale = 1f;

	/// <summary>
	/// Settling threshold for the shake animation; setAlwayShake raises it to 0.01.
	/// </summary>
	private float m_stopFlag = 0.005f;

	private bool m_alwaysShake;

	private bool m_isHoldBtn;

	/// <summary>
	/// Interval added to TimeUtil.SERVERTIME between shakes, in SERVERTIME's units.
	/// </summary>
	private int m_shakeFrequncy = 2000;

	private long m_nextShakeTime;

	public virtual object normalState
	{
		set
		{
			// The loaded texture is also kept as the texture that update restores to the hover
			// state after release.
			Texture2D background = this.loadImage((string)RuntimeServices.Coerce(value, typeof(string)));
			this.m_normalTexture = background;
			this.m_style.onNormal.background = background;
			this.m_style.normal.background = background;
		}
	}

	public virtual object overState
	{
		set
		{
			// The over texture becomes hover immediately only if button 0 went down this frame;
			// otherwise update applies it on the next press.
			Texture2D background = this.loadImage((string)RuntimeServices.Coerce(value, typeof(string)));
			this.m_mouseUp = false;
			this.m_overTexture = background;
			if (Input.GetMouseButtonDown(0))
			{
				this.m_style.onHover.background = background;
				this.m_style.hover.background = background;
			}
		}
	}

	public virtual object downState
	{
		set
		{
			Texture2D background = this.loadImage((string)RuntimeServices.Coerce(value, typeof(string)));
			this.m_style.onActive.background = background;
			this.m_style.active.background = background;
		}
	}

	public virtual UnityScript.Lang.Array callbacks
	{
		get
		{
			return this.m_callbacks;
		}
	}

	public virtual float time
	{
		get
		{
			return this.m_time;
		}
	}

	public virtual GUIStyle style
	{
		get
		{
			// Reading the style applies the over texture and clears m_mouseUp, so the next update
			// without a held button resets hover to the normal texture.
			this.setOverState(this.m_overTexture);
			this.m_mouseUp = false;
			return this.m_style;
		}
		set
		{
			this.m_mouseUp = false;
			this.m_style = value;
			// The over and normal textures are taken from the new style's onHover and onNormal
			// backgrounds.
			this.m_overTexture = this.m_style.onHover.background;
			this.m_normalTexture = this.m_style.onNormal.background;
		}
	}

	public virtual string sound
	{
		get
		{
			return this.m_clickSound;
		}
		set
		{
			this.m_clickSound = value;
		}
	}

	public virtual bool selected
	{
		get
		{
			return this.m_selected;
		}
		set
		{
			this.m_selected = value;
		}
	}

	public virtual bool alwaysShake
	{
		get
		{
			return this.m_alwaysShake;
		}
	}

	public override void update()
	{
		base.update();
		if (this.visible)
		{
			Event current = Event.current;
			// Event.current is null outside OnGUI, so nothing is processed then.
			if (null == current)
				return;
			Vector2 mousePosition = current.mousePosition;
			// Hover shows the over texture only while button 0 is down; on release it is reset to
			// normal once, and m_mouseUp prevents repeats.
			if (!this.m_mouseUp && !Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0))
			{
				this.setOverState(this.m_normalTexture);
				this.m_mouseUp = true;
			}
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
			{
				if (object.Equals(UIButton.s_currButton, this))
				{
					this.setOverState(this.m_overTexture);
					this.m_mouseUp = false;
				}
			}
			if (current.isMouse)
			{
				if (!this.m_mouseUp && !Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0))
				{
					this.setOverState(this.m_normalTexture);
					this.m_mouseUp = true;
				}
				if (EventType.MouseDown == current.type)
				{
					this.setOverState(this.m_overTexture);
					this.m_mouseUp = false;
				}
			}
			if (this.rect.Contains(mousePosition))
			{
				if (current.isMouse)
				{
					if (EventType.MouseDown == current.type)
					{
						// Consuming the event keeps elements handled later in the same pass from
						// reacting to it.
						current.Use();
						// Press time and position are stored for the later hold and swipe checks.
						UIButton.s_currButton = this;
						this.m_time = Time.time;
						UIButton.s_lastPos = mousePosition;
						if (this.m_animate)
						{
							this.m_startAnimate = true;
							this.m_multiple = this.m_big;
						}
					}
					else if (EventType.MouseUp == current.type && object.Equals(UIButton.s_currButton, this))
					{
						// A MouseUp counts as a click only when this button also got the
						// MouseDown, so dragging onto the button from elsewhere does not click it.
						current.Use();
						this.m_clicked = true;
						this.m_hold = false;
						UIButton.s_currButton = null;
						// The holdup callback runs at once here in update, unlike the click
						// callbacks, which render runs.
						if (!RuntimeServices.EqualityOperator(null, this.m_holdupCallback))
						{
							this.m_holdupCallback.Call(new object[1] { this });
							this.m_time = 0f;
							if (this.m_holdCallbacks.length > 0)
							{
								UIButton.s_currButton = null;
							}
							this.m_hold = false;
						}
						if (this.m_animate)
						{
							this.m_startAnimate = true;
							this.m_multiple = this.m_small;
						}
					}
				}
				// Hold needs the pointer still inside and more than 0.15 s since the press:
				// pressed at 10.00, a check at 10.20 gives 0.20 > 0.15, so m_hold is set.
				if (object.Equals(UIButton.s_currButton, this) && !(Time.time - this.m_time <= HOLD_DELAY) && this.m_isHoldBtn)
				{
					this.m_hold = true;
				}
			}
			else if (!this.m_alwaysShake && this.m_animate && this.m_multiple == this.m_big)
			{
				// The pointer left the rect while the button was shrunk, so it springs back to
				// rest unless it is always shaking.
				this.m_startAnimate = true;
				this.m_multiple = this.m_small;
			}
			if (object.Equals(UIButton.s_currButton, this))
			{
				// Swipe is measured in both vertical directions from the press position, even once
				// the pointer has left the rect.
				float num = mousePosition.y - UIButton.s_lastPos.y;
				if (!(Mathf.Abs(num) <= SWIPE_DELTA))
				{
					this.m_swiped = true;
				}
			}
		}
	}

	public override void render()
	{
		if (!this.visible)
		{
			return;
		}
		GUI.enabled = this.m_enabled;
		// The matrix is saved so scaling affects only this button and base.render, and it is
		// restored afterward.
		Matrix4x4 matrix4x = GUI.matrix;
		Vector2 zero = Vector2.zero;
		Vector2 zero2 = Vector2.zero;
		zero.x = base.rect.x + base.rect.width * 0.5f;
		zero.y = base.rect.y + base.rect.height * 0.5f;
		if (!this.m_alwaysShake || !this.m_enabled)
		{
			if (this.m_animate && this.m_enabled && this.m_startAnimate)
			{
				// Spring step from scale 1 toward 0.9: distance -0.1, velocity -0.03 then -0.021,
				// scale 0.979; it stops once distance and velocity drop under 0.005, checked
				// before the step.
				float num = this.m_multiple - this.m_clickScale;
				if (!(Math.Abs(num) >= 0.005f) && !(this.m_vX >= 0.005f))
				{
					this.m_startAnimate = false;
					this.m_vX = 0f;
				}
				float num2 = num * this.m_spring;
				this.m_vX += num2;
				this.m_vX *= this.m_resistance;
				this.m_clickScale += this.m_vX;
				zero2.x = this.m_clickScale;
				zero2.y = this.m_clickScale;
				GUIUtility.ScaleAroundPivot(zero2, zero);
			}
			else if (this.m_animate && this.m_enabled && this.m_multiple == this.m_big)
			{
				// Still pressed after the spring settled: the button stays drawn at the pressed
				// scale.
				zero2.x = this.m_big;
				zero2.y = this.m_big;
				GUIUtility.ScaleAroundPivot(zero2, zero);
			}
		}
		else
		{
			// Shake cycle: when settled at m_big the target becomes m_small; when settled at
			// m_small and SERVERTIME reaches m_nextShakeTime, the scale jumps to m_small with
			// target m_big and the next shake is scheduled.
			float num3 = this.m_multiple - this.m_clickScale;
			if (!(Math.Abs(num3) >= this.m_stopFlag) && !(this.m_vX >= this.m_stopFlag))
			{
				this.m_vX = 0f;
				if (this.m_multiple == this.m_big)
				{
					this.m_multiple = this.m_small;
					this.m_clickScale = this.m_big;
				}
				else if (TimeUtil.SERVERTIME >= this.m_nextShakeTime)
				{
					this.m_multiple = this.m_big;
					this.m_clickScale = this.m_small;
					this.m_nextShakeTime = TimeUtil.SERVERTIME + this.m_shakeFrequncy;
				}
			}
			float num4 = num3 * this.m_spring;
			this.m_vX += num4;
			this.m_vX *= this.m_resistance;
			this.m_clickScale += this.m_vX;
			zero2.x = this.m_clickScale;
			zero2.y = this.m_clickScale;
			GUIUtility.ScaleAroundPivot(zero2, zero);
		}
		UIElement.m_drawColor.a = base.alpha;
		GUI.color = UIElement.m_drawColor;
		// The return value of GUI.Button is ignored; clicks are detected in update.
		GUI.Button(base.rect, string.Empty, this.m_style);
		GUI.color = Color.white;
		GUI.enabled = true;
		base.render();
		GUI.matrix = matrix4x;
		// While disabled, pending flags are dropped so nothing fires on re-enable.
		if (!this.m_enabled)
		{
			this.m_clicked = false;
			this.m_swiped = false;
			this.m_hold = false;
			this.m_time = 0f;
			return;
		}
		if (this.m_clicked)
		{
			int length = this.m_callbacks.length;
			// The click sound plays only if at least one click callback exists and a sound name is
			// set.
			if (length > 0 && null != this.m_clickSound)
			{
				SoundManager.getInstance().play(this.m_clickSound);
			}
			for (int i = 0; i < length; i++)
			{
				// The bound and null are rechecked each pass so a callback that clears or disposes
				// the list does not cause an out-of-range index.
				if (this.m_callbacks != null && i >= 0 && i < this.m_callbacks.length)
				{
					ICallable callable = this.m_callbacks[i] as ICallable;
					callable.Call(new object[1] { this });
				}
			}
			this.m_clicked = false;
		}
		// Hold callbacks run on every render pass while m_hold stays true, and only when no holdup
		// callback is set.
		if (this.m_hold && RuntimeServices.EqualityOperator(null, this.m_holdupCallback))
		{
			int length2 = this.m_holdCallbacks.length;
			for (int j = 0; j < length2; j++)
			{
				if (this.m_holdCallbacks != null)
				{
					ICallable callable2 = this.m_holdCallbacks[j] as ICallable;
					callable2.Call(new object[1] { this });
				}
			}
		}
		if (!this.m_swiped)
		{
			return;
		}
		// m_swiped and s_currButton are reset inside the loop, so they are cleared only when at
		// least one swipe callback is registered.
		int length3 = this.m_swipeUpCallbacks.length;
		for (int k = 0; k < length3; k++)
		{
			if (this.m_swipeUpCallbacks != null)
			{
				ICallable callable3 = this.m_swipeUpCallbacks[k] as ICallable;
				callable3.Call(new object[1] { this });
			}
			UIButton.s_currButton = null;
			this.m_swiped = false;
		}
	}

	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		// Each of normalState, overState and downState must be an object with either an "image"
		// path or a "localImage" key resolved through Localization; a missing one throws.
		GUIStyle gUIStyle = new GUIStyle();
		Hashtable hashtable = p_obj["normalState"] as Hashtable;
		Hashtable hashtable2 = p_obj["overState"] as Hashtable;
		Hashtable hashtable3 = p_obj["downState"] as Hashtable;
		Texture2D background = this.loadImage((string)((!RuntimeServices.ToBool(hashtable["localImage"])) ? hashtable["image"] : Localization.getString(hashtable["localImage"].ToString())));
		Texture2D background2 = this.loadImage((string)((!RuntimeServices.ToBool(hashtable2["localImage"])) ? hashtable2["image"] : Localization.getString(hashtable2["localImage"].ToString())));
		Texture2D background3 = this.loadImage((string)((!RuntimeServices.ToBool(hashtable3["localImage"])) ? hashtable3["image"] : Localization.getString(hashtable3["localImage"].ToString())));
		this.m_overTexture = background2;
		this.m_normalTexture = background;
		// Hover starts with the normal texture; the over texture is applied only while pressed.
		gUIStyle.normal.background = background;
		gUIStyle.hover.background = background;
		gUIStyle.active.background = background3;
		gUIStyle.onNormal.background = background;
		gUIStyle.onHover.background = background;
		gUIStyle.onActive.background = background3;
		Hashtable hashtable4 = p_obj["overflow"] as Hashtable;
		if (hashtable4 != null)
		{
			gUIStyle.overflow.left = RuntimeServices.UnboxInt32(hashtable4["left"]);
			gUIStyle.overflow.right = RuntimeServices.UnboxInt32(hashtable4["right"]);
			gUIStyle.overflow.top = RuntimeServices.UnboxInt32(hashtable4["top"]);
			gUIStyle.overflow.bottom = RuntimeServices.UnboxInt32(hashtable4["bottom"]);
			// All four overflow sides are scaled by the X screen factor.
			gUIStyle.overflow.left = (int)((float)gUIStyle.overflow.left * UIElement.s_screenXFactor);
			gUIStyle.overflow.right = (int)((float)gUIStyle.overflow.right * UIElement.s_screenXFactor);
			gUIStyle.overflow.top = (int)((float)gUIStyle.overflow.top * UIElement.s_screenXFactor);
			gUIStyle.overflow.bottom = (int)((float)gUIStyle.overflow.bottom * UIElement.s_screenXFactor);
		}
		this.m_style = gUIStyle;
		if (!RuntimeServices.EqualityOperator(null, p_obj["animate"]))
		{
			this.m_animate = bool.Parse(p_obj["animate"].ToString());
		}
		if (!RuntimeServices.EqualityOperator(null, p_obj["alwaysShake"]))
		{
			this.m_alwaysShake = bool.Parse(p_obj["alwaysShake"].ToString());
		}
		if (!RuntimeServices.EqualityOperator(null, p_obj["isHoldButton"]))
		{
			this.m_isHoldBtn = bool.Parse(p_obj["isHoldButton"].ToString());
		}
		// The base values are read after this class's own keys; enabled defaults to true when
		// absent.
		base.fromJSON(p_obj, p_isChild);
		object p_value = ((!RuntimeServices.EqualityOperator(p_obj["enabled"], null)) ? p_obj["enabled"] : true);
		this.m_enabled = RuntimeServices.UnboxBoolean(p_value);
		// Restarts the shake cycle when alwaysShake was set.
		this.setAlwayShake(this.m_alwaysShake);
	}

	/// <summary>
	/// Turning shaking on starts a cycle from m_small toward m_big with the first repeat one
	/// interval later; turning it off changes nothing else.
	/// </summary>
	public virtual void setAlwayShake(bool p_value)
	{
		this.m_alwaysShake = p_value;
		if (this.m_alwaysShake)
		{
			this.m_multiple = this.m_big;
			this.m_clickScale = this.m_small;
			this.m_nextShakeTime = TimeUtil.SERVERTIME + this.m_shakeFrequncy;
			this.m_stopFlag = 0.01f;
		}
	}

	/// <summary>
	/// Same spring step as render; once settled it zeroes the velocity while held, or otherwise
	/// sets the target back to the resting scale.
	/// </summary>
	private void elasticAnimation()
	{
		float num = this.m_multiple - this.m_clickScale;
		if (!(Math.Abs(num) >= 0.005f) && !(this.m_vX >= 0.005f))
		{
			if (this.m_hold)
			{
				this.m_vX = 0f;
			}
			else
			{
				this.m_multiple = this.m_small;
			}
			return;
		}
		float num2 = num * this.m_spring;
		this.m_vX += num2;
		this.m_vX *= this.m_resistance;
		this.m_clickScale += this.m_vX;
		Matrix4x4 matrix = GUI.matrix;
		Vector2 zero = Vector2.zero;
		Vector2 zero2 = Vector2.zero;
		zero.x = base.rect.x + base.rect.width * 0.5f;
		zero.y = base.rect.y + base.rect.height * 0.5f;
		zero2.x = this.m_clickScale;
		zero2.y = this.m_clickScale;
		GUIUtility.ScaleAroundPivot(zero2, zero);
		GUI.matrix = matrix;
	}

	/// <summary>
	/// With p_top true the callback is placed first, so it runs before earlier ones.
	/// </summary>
	public virtual void addClickCallback(ICallable p_function, bool p_top)
	{
		if (p_top)
		{
			this.m_callbacks.unshift(p_function);
		}
		else
		{
			this.m_callbacks.push(p_function);
		}
	}

	public virtual void addClickCallback(ICallable p_function)
	{
		this.addClickCallback(p_function, p_top: false);
	}

	public virtual void addHoldCallback(ICallable p_function)
	{
		this.m_holdCallbacks.push(p_function);
	}

	public virtual void addSwipeCallback(ICallable p_function)
	{
		this.m_swipeUpCallbacks.push(p_function);
	}

	public virtual void addHoldupCallback(ICallable p_function)
	{
		// Only one holdup callback is kept; a new one replaces the old.
		this.m_holdupCallback = p_function;
	}

	public virtual UnityScript.Lang.Array getCallbacks()
	{
		return this.m_callbacks;
	}

	private Texture2D loadImage(string p_source)
	{
		Texture2D texture2D = null;
		// Paths are relative to UIElement.assetPath(); a missing image falls back to UIData/dummy,
		// which is not added to m_resourceList.
		texture2D = Resources.Load(UIElement.assetPath() + p_source) as Texture2D;
		if (null != texture2D)
		{
			this.m_resourceList[texture2D] = texture2D;
		}
		else
		{
			texture2D = (Resources.Load("UIData/dummy") as Texture2D);
		}
		return texture2D;
	}

	public virtual void setNormalState(Texture2D value)
	{
		this.m_style.onNormal.background = value;
		this.m_style.normal.background = value;
	}

	public virtual void setOverState(Texture2D value)
	{
		this.m_style.onHover.background = value;
		this.m_style.hover.background = value;
	}

	public virtual void setDownState(Texture2D value)
	{
		this.m_style.onActive.background = value;
		this.m_style.active.background = value;
	}

	/// <summary>
	/// Empties all three callback lists but leaves the holdup callback in place.
	/// </summary>
	public virtual void wipeCallbacks()
	{
		while (this.m_callbacks.length > 0)
		{
			this.m_callbacks.pop();
		}
		while (this.m_holdCallbacks.length > 0)
		{
			this.m_holdCallbacks.pop();
		}
		while (this.m_swipeUpCallbacks.length > 0)
		{
			this.m_swipeUpCallbacks.pop();
		}
	}

	public override void dispose()
	{
		this.dispose(false);
	}

	public override void dispose(bool p_deep)
	{
		// Click callbacks are cleared and the list is set to null; with p_deep, each loaded
		// texture is moved into UIContainer.s_unloadResources.
		base.dispose(p_deep);
		if (!RuntimeServices.EqualityOperator(this.m_callbacks, null))
		{
			this.m_callbacks.Clear();
			this.m_callbacks = null;
		}
		if (p_deep)
		{
			IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.m_resourceList.Keys);
			while (enumerator.MoveNext())
			{
				Texture2D texture2D = (Texture2D)RuntimeServices.Coerce(enumerator.Current, typeof(Texture2D));
				UIContainer.s_unloadResources[texture2D] = this.m_resourceList[texture2D];
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, texture2D);
			}
		}
		this.m_style = null;
	}
}
