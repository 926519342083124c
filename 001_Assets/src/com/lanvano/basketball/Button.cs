using UnityEngine;
using System;


#pragma warning disable 312
/// <summary>
/// Button state for one action slot: label, visibility, press flag, and the exit and press-scale
/// animation values advanced in update().
/// </summary>
[System.Serializable]
public class Button
{
	/// <summary>
	/// The actual text of the button. 
	/// </summary>
	[NonSerialized]
	public static String PASS = "pass";
	[NonSerialized]
	public static String DUNK = "dunk";
	[NonSerialized]
	public static String SHOOT = "shoot";
	[NonSerialized]
	public static String BLOCK = "block";
	[NonSerialized]
	public static String STEAL = "steal";
	[NonSerialized]
	public static String DRIVE = "drive";
	[NonSerialized]
	public static String DEFEND = "defend" ;
	[NonSerialized]
	public static String FAKE_SHOT = "FAKE_SHOT";
	[NonSerialized]
	public static String ONE_HANDED_PASS = "ONE_HANDED_PASS";
	[NonSerialized]
	public static String HAIL_MARY = "HAIL_MARY";
	[NonSerialized]
	public static String FADEAWAY = "FADEAWAY";
	[NonSerialized]
	public static String HOOKSHOT = "HOOKSHOT";
	[NonSerialized]
	public static String SHOOT_THREE = "SHOOT_THREE";
	[NonSerialized]
	public static String KICKOUT = "KICKOUT";
	[NonSerialized]
	public static String POST = "POST";
	[NonSerialized]
	public static String DOUBLE_UP = "DOUBLE_UP";
	[NonSerialized]
	public static String ALLEYOOP = "ALLEYOOP";
	[NonSerialized]
	public static String CHEAT = "CHEAT";
	[NonSerialized]
	public static String GIVE_AND_GO = "GIVE_AND_GO";
	[NonSerialized]
	public static String PICK = "PICK";
	[NonSerialized]
	public static String DRIBBLE360 = "DRIBBLE360";
	[NonSerialized]
	public static String TOMAHAWK = "TOMAHAWK";
	[NonSerialized]
	public static String BEHIND_THE_BACK = "BEHIND THE BACK";
	[NonSerialized]
	public static String DUNK360 = "DUNK360";
	[NonSerialized]
	public static String FAST_BREAK = "fast break";
	[NonSerialized]
	public static String LAYUP = "layup";
	[NonSerialized]
	public static String CLEAR = "clear";
	[NonSerialized]
	public static String SPECIAL = "SPECIAL";
	[NonSerialized]
	public static String SKIP = "skip"; 
	[NonSerialized]
	public static String NO_TEXT = String.Empty;
	[NonSerialized]
	public static String HOLD = "hold";
	/// <summary>
	/// The animation length in seconds
	/// </summary>
	private float ANIMATION_LENGTH = 0.45f;
	
	/// <summary>
	/// The textfield
	/// </summary>
	private String m_text;
	/// <summary>
	/// Whether our display object is visible
	/// </summary>
	public bool m_visible;
	/// <summary>
	/// Whether our button has been pressed
	/// </summary>
	public bool m_pressed;
	/// <summary>
	/// Whether the button has been pressed down 
	/// </summary>
	private bool m_down;

	/// <summary>
	/// The success rate given the current state of the game
	/// </summary>
	public double successRate;
	
	/// <summary>
	/// Whether our button can animate
	/// </summary>
	private bool m_canAnimate;
	/// <summary>
	/// The animationPercent
	/// </summary>
	private float m_animationPercent;
	/// <summary>
	/// The time in seconds
	/// </summary>
	private float m_time;
	/// <summary>
	/// The animation start time
	/// </summary>
	private float m_startTime;
	private float m_deltaTime;
	private float m_scale = 1;
	private float m_scaleTime;

	/// <summary>
	/// The order of buttons from left to right, 0 ~ 3
	/// </summary>
	public int buttonIndex;

	/// <summary>
	/// The boost percent.
	/// </summary>
	public int boostPercent;
	
	/// <summary>
	/// Tween Vars
	/// </summary>
	public double alpha;
	/// <summary>
	/// Tween Vars
	/// </summary>
	public double angle;

	/// <summary>
	/// Initializes a new instance of the <see cref="Button"/> class.
	/// </summary>
	/// <param name="p_buttonIndex">Index of the p_button.</param>
	public Button(int p_buttonIndex)
	{
		// Starts idle: with m_canAnimate false, the visible setter below leaves the button hidden
		// and animationPercent at 1.
		m_canAnimate = false;
		m_time = 0;
		m_animationPercent = 1;
		text = PASS;
		visible = false;
		buttonIndex = p_buttonIndex;
	}
	
	/// <summary>
	/// Updates by the specified p_alpha.
	/// </summary>
	/// <param name="p_alpha">The p_alpha.</param>
	public virtual void update(double p_alpha)
	{
		// alpha accumulates on every call; nothing here bounds or resets it.
		alpha += p_alpha;
		
		//animation for the entry/exit animation, holds previously set animationPercent
		if(m_canAnimate)
		{
			// m_startTime is 0.07 s after the press, so during that delay m_time is negative and
			// the percent is clamped to 1 below. Example: 0.07 + 0.225 s after the press, percent
			// is 0.5 and animationPercent is 0.5.
			m_time = Time.time - m_startTime;
			// calc Animation Percent End
			float percent = m_time / ANIMATION_LENGTH;
			// Once the 0.45 s animation has run out, animation stops and the button hides. This is
			// where an animating button gets hidden, since the visible setter cannot hide it while
			// m_canAnimate is true.
			if(1 < percent)
			{
				reset(false);
				m_visible = false;
			}
			
			m_animationPercent = 1 - percent;
			if(1 < m_animationPercent){
				m_animationPercent = 1;
			}
		}
		
		// Scale moves at 1.75 per second toward 0.85 while held down and back toward 1 when
		// released, so a full swing of 0.15 takes about 0.086 s.
		m_deltaTime = Time.time - m_scaleTime;
		m_scaleTime = Time.time;
		if(m_down)
		{
			m_scale -= (m_deltaTime * 1.75f);
		}
		else
		{
			m_scale += (m_deltaTime * 1.75f);
		}
		if(0.85f >= m_scale)
		{
			m_scale = 0.85f;
		}
		if(1 <= m_scale)
		{
			m_scale = 1;
		}
	}

	/// <summary>
	/// Gets or sets whether the object is visible
	/// </summary>
	/// <value>
	/// <c>true</c> if visible; otherwise, <c>false</c>.
	/// </value>
	public virtual bool visible
	{
		set
		{
			// While animating, setting false is ignored so the exit animation can finish; update()
			// hides the button when it ends.
			if(m_canAnimate || value)
			{
				m_visible = true;
			}
			else
			{
				m_visible = false;
			}
			// if it's not animated , we need to reset the animation percent
			if(!m_canAnimate)
			{
				if(value)
				{
					m_animationPercent = 1;
				}
			}
		}
		get
		{
			return m_visible;
		}
	}

	/// <summary>
	/// Gets or sets the pressed status.
	/// </summary>
	/// <value><c>true</c> if pressed; otherwise, <c>false</c>.</value>
	public virtual bool pressed
	{
		get
		{
			return m_pressed;
		}
		set
		{
			m_pressed = value;
			// Setting true starts the exit animation; setting false does not stop one already
			// running.
			if(value)
			{
				reset(true);
			}
		}
	}

	/// <summary>
	/// Releases this instance.
	/// </summary>
	public virtual void release()
	{
		// this is all done in the class which holds all the game states	
	}

	/// <summary>
	/// Resets the specified p_value.
	/// </summary>
	/// <param name="p_value">The p_value.</param>
	private void reset(bool p_value)
	{
		m_time = 0;
		m_startTime = Time.time + 0.07f;
		m_canAnimate = p_value;
		m_animationPercent = 1;
	}

	/// <summary>
	/// Gets a value indicating whether [can animate].
	/// </summary>
	/// <value><c>true</c> if [can animate]; otherwise, <c>false</c>.</value>
	public virtual bool canAnimate
	{
		get { return m_canAnimate; }
	}

	/// <summary>
	/// Gets the animation percent.
	/// </summary>
	/// <value>The animation percent.</value>
	public virtual float animationPercent
	{
		get { return m_animationPercent; }
	}

	/// <summary>
	/// Gets the scale.
	/// </summary>
	/// <returns></returns>
	public virtual float getScale()
	{
		return m_scale;
	}

	/// <summary>
	/// Sets the down.
	/// </summary>
	/// <param name="p_value">if set to <c>true</c> [p_value].</param>
	public virtual void setDown(bool p_value)
	{
		m_down = p_value;
		// Restart the scale clock so the next update() counts only the time since the press state
		// changed, not time spent before it.
		m_scaleTime = Time.time;
	}
	
	/// <summary>
	/// Gets down value
	/// </summary>
	/// <returns></returns>
	public virtual bool getDown()
	{
		return m_down;
	}

	/// <summary>
	/// Gets or sets the text
	/// </summary>
	public virtual String text
	{
		get
		{
			return m_text;
		}
		set
		{
			m_text = value;
		}
	}
}
#pragma warning restore 312
