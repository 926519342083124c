/*
 * Draws an image meter that shows only a percent-wide part of its texture, and can animate that
 * percent over time. tweenFillTo sets a start, a distance and a duration. update() then moves the
 * percent linearly each frame and, when the time is up, removes and calls the oldest queued finish
 * callback. The delayed overload uses a zero-length base tween as a timer, whose callback starts
 * the fill. When isFromRight is set, the drawn rect is moved each frame so the fill is drawn from
 * the other side.
 */
using System;
using System.Collections;

using UnityEngine;

using Boo.Lang.Runtime;

using Object = System.Object;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIMeterFill : UIImage
{
	public UIMeterFill() : base()
	{
		// A new instance has m_initialized false, so the default duration of 3 seconds is always
		// set here.
		if (!m_initialized)
		{
			m_duration = 3;
			m_initialized = true;
		}
		m_shownRect = new Rect(((float)(0)), ((float)(0)), ((float)(0)), ((float)(0)));
		m_boxRect = new Rect(((float)(0)), ((float)(0)), ((float)(0)), ((float)(0)));
		m_onFinish = new Array();
	}
	
	/// <summary>
	/// Loads a Texture2D from Resources and sizes the element to it, but only when a path is given.
	/// </summary>
	public UIMeterFill(string p_path) : base()
	{
		if (!m_initialized)
		{
			m_duration = 3;
			m_initialized = true;
		}
		m_onFinish = new Array();
		if (!string.IsNullOrEmpty(p_path))
		{
			m_image = (Resources.Load(p_path) as Texture2D);
			width = ((Texture) (m_image)).width;
			height = ((Texture) (m_image)).height;
		}
	}
	
	public override object image
	{
		set
		{
			base.image = value;
			if ((UnityEngine.Object)m_image)
			{
				width = ((Texture) (m_image)).width;
				height = ((Texture) (m_image)).height;
			}
		}
	}
	
	public virtual void setImage(string value)
	{
		base.image = value;
	}
	
	public override void update()
	{
		base.update();
		if (!(m_tweening))
		{
			return;
		}
		double timeDiff = (Time.time - m_time);
		float timeRatio = ((float)(timeDiff / m_duration));
		// Subtracting and adding 1 leaves the ratio unchanged, so progress is linear. Example:
		// base 0.2, distance 0.6, duration 3, and 1.5 s elapsed gives a ratio of 0.5 and a value
		// of 0.5.
		timeRatio = (timeRatio - 1) + 1;
		float newValue = (m_baseValue + (m_distValue * timeRatio));
		if ((timeRatio < 1))
		{
			percent = newValue;
		}
		else
		{
			m_tweening = false;
			// One callback is consumed per finished tween, so queued callbacks run in the same
			// order their tweens were started.
			if (((null != m_onFinish) && (0 < m_onFinish.length)))
			{
				Boo.Lang.ICallable onFinish = m_onFinish.shift() as Boo.Lang.ICallable;
				if (null != onFinish)
				onFinish.Call(new object[] {
						});
			}
		}
	}
	
	public override void render()
	{
		if (visible)
		{
			if ((UnityEngine.Object)m_image)
			{
				float shownW = m_shownRect.width;
				// Shrinks the shown rect to the percent for this draw only. The group clips the
				// full-size texture drawn at m_boxRect, and the width is restored afterwards. In
				// from-right mode, x is moved left by the new width and right by the width from
				// the previous frame.
				m_shownRect.width = (m_shownRect.width * m_percent);
				if (m_isFromRight)
				{
					m_shownRect.x = ((m_shownRect.x - m_shownRect.width) + m_lastValue);
					m_lastValue = m_shownRect.width;
				}
				m_drawColor.a = alpha;
				GUI.color = m_drawColor;
				GUI.BeginGroup(m_shownRect);
				GUI.DrawTexture(m_boxRect, (Texture)m_image);
				GUI.EndGroup();
				GUI.color = Color.white;
				m_shownRect.width = shownW;
			}
			// Children are rendered from the last to the first.
			for (int i = (m_children.length - 1); 0 <= i; i += -1)
			{
				if (((0 <= i) && (i < m_children.length)))
				{
					UIElement child = (m_children[i] as UIElement);
					child.render();
				}
			}
		}
	}
	
	public override void refreshPosition()
	{
		base.refreshPosition();
		m_shownRect.x = this.rect.x;
		m_shownRect.y = this.rect.y;
		m_shownRect.width = this.rect.width;
		m_shownRect.height = this.rect.height;
	}
	
	public override float width
	{
		set
		{
			base.width = value;
			m_boxRect.width = realWidth;
			m_shownRect.width = realWidth;
		}
	}
	
	public override float height
	{
		set
		{
			base.height = value;
			m_boxRect.height = realHeight;
			m_shownRect.height = realHeight;
		}
	}
	
	public virtual float percent
	{
		get
		{
			return m_percent;
		}
		set
		{
			// Values are clamped to at most 1; there is no lower bound.
			if (!(value < 1f))
			{
				value = 1f;
			}
			m_percent = value;
		}
	}
	
	public virtual void wipeAllCallBack()
	{
		while ((null != m_onFinish && 0 < m_onFinish.length))
		{
			m_onFinish.pop();
		}
	}
	
	/// <summary>
	/// The fill does not start until the base tween's delay of p_delay has passed.
	/// </summary>
	public virtual void tweenFillTo(float value, float p_duration, Boo.Lang.ICallable p_function, float p_delay)
	{
		UIMeterFill.TweenFillArgs args = new UIMeterFill.TweenFillArgs();
		args.targetValue = value;
		args.duration = p_duration;
		args.onFinish = p_function;
		tweenTo(0, p_delay, new Array(), new ActionCallback(new UIMeterFill.TweenFillCall(this, args).Invoke), 0);
	}
	
	public virtual void tweenFillTo(float value, float p_duration, Boo.Lang.ICallable p_function)
	{
		m_time = Time.time;
		m_tweening = true;
		m_baseValue = m_percent;
		m_targetValue = value;
		m_distValue = (m_targetValue - m_baseValue);
		m_duration = p_duration;
		// The callback is queued even when it is null, so each finished tween still removes one
		// entry and the queue stays matched to its tweens.
		m_onFinish.push(p_function);
	}
	
	public virtual void tweenFillTo(float value)
	{
		tweenFillTo(value, 3f, null);
	}
	
	public virtual void tweenFillTo(float value, Boo.Lang.ICallable p_function)
	{
		tweenFillTo(value, 3f, p_function);
	}
	
	public virtual void tweenFillTo(float value, float p_duration)
	{
		tweenFillTo(value, p_duration, null);
	}
	
	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		// The percent starts at 0 on every load. isFromRight is parsed from its text form.
		m_percent = 0;
		if ((null != p_obj["isFromRight"]))
		{
			m_isFromRight = bool.Parse(p_obj["isFromRight"].ToString());
		}
		base.fromJSON(p_obj, p_isChild);
	}
	
	private float m_percent;
	private Rect m_shownRect;
	private Rect m_boxRect;
	private float m_time;
	private float m_baseValue;
	private float m_distValue;
	private float m_duration;
	private float m_targetValue;
	private float m_lastValue;
	private bool m_tweening;
	private bool m_isFromRight;
	private Array m_onFinish;
	private bool m_initialized;
	[Serializable]
	internal class TweenFillArgs
	{
		internal float targetValue;
		internal float duration;
		internal Boo.Lang.ICallable onFinish;
		public TweenFillArgs() : base()
		{
		}
	}

	/// <summary>
	/// Holds the owner and the saved arguments, so the delayed timer can start the fill later with
	/// them.
	/// </summary>
	[Serializable]
	internal class TweenFillCall
	{
		internal UIMeterFill owner;
		internal UIMeterFill.TweenFillArgs args;
		public TweenFillCall(UIMeterFill p_owner, UIMeterFill.TweenFillArgs p_args) : base()
		{
			owner = p_owner;
			args = p_args;
		}
		
		public void Invoke()
		{
			owner.tweenFillTo(args.targetValue, args.duration, args.onFinish);
		}
	}

}
