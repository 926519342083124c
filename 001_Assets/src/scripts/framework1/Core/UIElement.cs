/*
 * Base class for UI elements. It maps positions and sizes between a simulated 960×640 screen and
 * real pixels using static scale factors. initialize computes those factors once, lazily, from the
 * screen size captured at class load: it limits the aspect ratio, runs handleResize and picks a
 * resolution tier. Instance accessors divide or multiply by the factor chosen by the element's
 * stretch and preserve flags. Every constructed element goes into a static instance list, and
 * dispose takes it out again.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UIElement 
{
	protected UIContainer m_parent;

	private string m_name;

	private Vector2 m_position;

	/// <summary>
	/// Size in real pixels; the width and height getters convert it back to simulated units.
	/// </summary>
	protected internal Vector2 m_size;

	protected Rect m_rect;

	/// <summary>
	/// Size in simulated units with the element scale removed, updated only by the width and height
	/// setters.
	/// </summary>
	protected Vector2 m_baseSize;

	protected float m_scale;

	[NonSerialized]
	public static AssetBundle bundle;

	[NonSerialized]
	private static int s_screenRes;

	[NonSerialized]
	private static string s_assetPath;

	protected bool m_preservePosition;

	protected bool m_preserveSelfPos;

	protected bool m_stretch;

	protected internal bool m_stretchX;

	protected internal bool m_stretchXPos;

	protected bool m_stretchXPosCenter;

	[NonSerialized]
	protected static Color m_drawColor = new Color(1f, 1f, 1f, 1f);

	[NonSerialized]
	private static Color m_color = new Color(1f, 1f, 1f, 1f);

	[NonSerialized]
	protected static int s_simulatedScreenWidth = 960;

	[NonSerialized]
	protected static int s_simulatedScreenHeight = 640;

	[NonSerialized]
	protected static double s_screenWidthPadding;

	[NonSerialized]
	private static bool s_initialized;

	[NonSerialized]
	protected static int s_screenAspect = 1;

	[NonSerialized]
	protected static float s_screenXFactor = 1f;

	[NonSerialized]
	protected static float s_screenYFactor = 1f;

	[NonSerialized]
	protected static float s_realScreenYFactor = 1f;

	[NonSerialized]
	protected static float s_realScreenXFactor = 1f;

	[NonSerialized]
	protected static float s_factor = 1f;

	/// <summary>
	/// Taken from Screen when the class loads and then changed by fixResolution; it is not reread
	/// from Screen afterwards.
	/// </summary>
	[NonSerialized]
	protected static float s_fixedWidth = Screen.width;

	[NonSerialized]
	protected static float s_fixedHeight = Screen.height;

	protected bool m_enabled;

	/// <summary>
	/// Left offset, in pixels, that centres the width limited by fixResolution on the real screen.
	/// </summary>
	[NonSerialized]
	protected static float s_fixedX;

	[NonSerialized]
	private static Array s_instances = new Array();

	/// <summary>
	/// initialize runs before the fields are reset, so the static factors exist before any size is
	/// set. retain adds the element to the list that dispose later removes it from.
	/// </summary>
	public UIElement(bool p_init)
	{
		m_name = "undefined";
		m_scale = 1f;
		m_stretchXPosCenter = true;
		m_enabled = true;
		initialize();
		m_position = default(Vector2);
		m_size = default(Vector2);
		m_rect = default(Rect);
		m_baseSize = default(Vector2);
		retain(this);
	}

	public virtual void init()
	{
	}

	public virtual void dispose()
	{
		// The element leaves the instance list before it is detached from its parent.
		release(this);
		if (m_parent != null)
		{
			m_parent.removeElement(this);
		}
	}

	public virtual void update()
	{
	}

	public virtual void render()
	{
	}

	public virtual UIContainer parent
	{
		get
		{
			return m_parent;
		}
		set
		{
			m_parent = value;
		}
	}

	public virtual string name
	{
		get
		{
			return m_name;
		}
		set
		{
			m_name = value;
		}
	}

	public virtual bool preservePos
	{
		get
		{
			return m_preservePosition;
		}
		set
		{
			m_preservePosition = value;
		}
	}

	public virtual bool stretch
	{
		get
		{
			return m_stretch;
		}
		set
		{
			m_stretch = value;
		}
	}

	public virtual float x
	{
		get
		{
			// Reverses the setter. In stretchXPos mode it always subtracts the centring offset,
			// whatever m_stretchXPosCenter is.
			return (!m_stretchX) ? ((!m_stretchXPos) ? (m_position.x / s_screenXFactor) : ((m_position.x - width * (s_realScreenXFactor - s_screenXFactor) * 0.5f) / s_realScreenXFactor)) : (m_position.x / s_realScreenXFactor);
		}
		set
		{
			if (m_stretchX)
			{
				// stretchX elements use the full real width factor. stretchXPos can add a centring
				// offset of width*(realFactor-factor)/2. For example, with factors 1.2 and 1.0,
				// width 100 and value 50, the result is 60+10=70.
				m_position.x = value * s_realScreenXFactor;
			}
			else if (m_stretchXPos)
			{
				if (m_stretchXPosCenter)
				{
					m_position.x = value * s_realScreenXFactor + width * (s_realScreenXFactor - s_screenXFactor) * 0.5f;
				}
				else
				{
					m_position.x = value * s_realScreenXFactor;
				}
			}
			else
			{
				m_position.x = value * s_screenXFactor;
			}
		}
	}

	public virtual float realX
	{
		get
		{
			return m_position.x;
		}
		set
		{
			// Sets both the rect and the position, so worldX and worldY follow this value directly
			// in pixels.
			m_rect.x = value;
			m_position.x = value;
		}
	}

	public virtual float realY
	{
		get
		{
			return m_position.y;
		}
		set
		{
			m_rect.y = value;
			m_position.y = value;
		}
	}

	public virtual float worldX
	{
		get
		{
			return m_rect.x;
		}
	}

	public virtual float worldY
	{
		get
		{
			return m_rect.y;
		}
	}

	public virtual float y
	{
		get
		{
			float num = s_realScreenYFactor;
			// Preserved elements use the uniform scale factor instead of the real vertical factor.
			if (m_preservePosition || m_preserveSelfPos)
			{
				num = s_screenYFactor;
			}

			return m_position.y / num;
		}
		set
		{
			float num = s_realScreenYFactor;
			if (m_preservePosition || m_preserveSelfPos)
			{
				num = s_screenYFactor;
			}

			m_position.y = value * num;
		}
	}

	public virtual float width
	{
		get
		{
			float num = s_screenXFactor;
			if (m_stretchX)
			{
				num = s_realScreenXFactor;
			}

			return m_size.x / num;
		}
		set
		{
			float num = s_screenXFactor;
			if (m_stretchX)
			{
				num = s_realScreenXFactor;
			}

			// Stores the pixel size, the unscaled base size, which is value/m_scale, and the rect
			// width together.
			m_size.x = value * num;
			m_baseSize.x = value / m_scale;
			m_rect.width = realWidth;
		}
	}

	public virtual float simulatedWidth
	{
		get
		{
			return m_size.x / s_screenXFactor;
		}
	}

	public virtual float simulatedHeight
	{
		get
		{
			return m_size.y / s_screenYFactor;
		}
	}

	public virtual float realWidth
	{
		get
		{
			return m_size.x;
		}
	}

	public virtual float height
	{
		get
		{
			float num = s_screenYFactor;
			if (m_stretch)
			{
				num = s_realScreenYFactor;
			}

			return m_size.y / num;
		}
		set
		{
			float num = s_screenYFactor;
			if (m_stretch)
			{
				num = s_realScreenYFactor;
			}

			m_size.y = value * num;
			m_baseSize.y = value / m_scale;
			m_rect.height = realHeight;
		}
	}

	public virtual float realHeight
	{
		get
		{
			return m_size.y;
		}
	}

	public virtual Rect rect
	{
		get
		{
			return m_rect;
		}
	}

	public virtual Vector2 @base
	{
		get
		{
			return m_baseSize;
		}
	}

	/// <summary>
	/// Like the width setter, but it leaves m_baseSize unchanged.
	/// </summary>
	public virtual void setScaledWidth(float p_value)
	{
		float num = s_screenXFactor;
		if (m_stretchX)
		{
			num = s_realScreenXFactor;
		}

		m_size.x = p_value * num;
		m_rect.width = realWidth;
	}

	public virtual void setScaledHeight(float p_value)
	{
		float num = s_screenYFactor;
		if (m_stretch)
		{
			num = s_realScreenYFactor;
		}

		m_size.y = p_value * num;
		m_rect.height = realHeight;
	}

	/// <summary>
	/// Walks up through every ancestor and returns true at the first one that stretches
	/// horizontally.
	/// </summary>
	public virtual bool hasStretchParent()
	{
		UIContainer uIContainer = parent;
		while (uIContainer != null)
		{
			if (uIContainer.m_stretchX)
			{
				return true;
			}

			uIContainer = uIContainer.parent;
		}

		return false;
	}

	protected static Vector2 drawScrollView(Rect p_position, Vector2 p_scrollPos, Rect p_pane, UIContainer p_scrollView)
	{
		Vector2 result = default(Vector2);
		m_drawColor.a = p_scrollView.alpha;
		GUI.color = m_drawColor;
		// The vertical scrollbar is always shown and the horizontal one only when needed. Children
		// are rendered inside the scroll view after a background box as wide as the visible area.
		result = GUI.BeginScrollView(p_position, p_scrollPos, p_pane, false, true);
		GUI.Box(new Rect(p_pane.x, p_pane.y, p_position.width, p_pane.height), string.Empty);
		for (int i = 0; i < p_scrollView.numChildren; i++)
		{
			UIElement childAt = p_scrollView.getChildAt(i);
			childAt.render();
		}

		GUI.EndScrollView();
		GUI.color = m_color;
		return result;
	}

	protected static void drawToggle(Rect p_position, GUIStyle p_style, bool p_value, Array p_callbacks, UIRadioButton p_self)
	{
		m_drawColor.a = p_self.alpha;
		GUI.color = m_drawColor;
		// GUI.Toggle returns the toggle's current state, so the callbacks run on every GUI pass
		// while the toggle is on, not only when it changes.
		if (GUI.Toggle(p_position, p_value, string.Empty, p_style))
		{
			for (int i = 0; i < p_callbacks.length; i++)
			{
				ICallable callable = p_callbacks[i] as ICallable;
				callable.Call(new object[1] { p_self });
			}
		}

		GUI.color = m_color;
	}

	public static float XFactor
	{
		get
		{
			initialize();
			return s_screenXFactor;
		}
	}

	public static float YFactor
	{
		get
		{
			initialize();
			return s_screenYFactor;
		}
	}

	public static float getXFactor()
	{
		initialize();
		return s_screenXFactor;
	}

	public static float getYFactor()
	{
		initialize();
		return s_screenYFactor;
	}

	public static float getRealYFactor()
	{
		initialize();
		return s_realScreenYFactor;
	}

	protected static float screenWidth()
	{
		initialize();
		return s_fixedWidth / s_factor;
	}

	protected static float screenHeight()
	{
		initialize();
		return s_fixedHeight / s_factor;
	}

	public static float simulatedScreenWidth
	{
		get
		{
			return s_simulatedScreenWidth;
		}
	}

	public static float simulatedScreenHeight
	{
		get
		{
			return s_simulatedScreenHeight;
		}
	}

	protected static float factor()
	{
		initialize();
		return s_factor;
	}

	public static int getScreenRes()
	{
		initialize();
		return s_screenRes;
	}

	private static void initialize()
	{
		if (!s_initialized)
		{
			s_initialized = true;
			fixResolution();
			// This check alone sets s_factor to 2, when the width is 2048; otherwise s_factor
			// stays at whatever value it already holds.
			if (s_fixedWidth == 2048f)
			{
				s_factor = 2f;
			}

			if (s_fixedHeight == 640f && s_fixedWidth > 1000f)
			{
				s_screenXFactor = s_fixedHeight * 1.5f / ((float)s_simulatedScreenWidth * 1f);
				s_screenYFactor = s_fixedHeight / ((float)s_simulatedScreenHeight * 1f);
			}
			else
			{
				s_screenXFactor = s_fixedWidth / ((float)s_simulatedScreenWidth * 1f);
				s_screenYFactor = s_fixedHeight / ((float)s_simulatedScreenHeight * 1f);
			}

			// handleResize overwrites both factors computed just above.
			handleResize();
			float num = s_fixedWidth;
			// Only s_screenRes differs by width tier: above 1024 gives 2, above 960 gives 1,
			// otherwise 0. Low-memory devices force tier 0. The asset path is set to the same
			// folder in every branch.
			if (num > 1024f)
			{
				s_assetPath = "GUI/1024/";
				s_screenRes = 2;
			}
			else if (num > 960f)
			{
				s_assetPath = "GUI/1024/";
				s_screenRes = 1;
			}
			else
			{
				s_assetPath = "GUI/1024/";
				s_screenRes = 0;
			}

			if (Environment.isLowMemDevice())
			{
				s_assetPath = "GUI/1024/";
				s_screenRes = 0;
			}
		}
	}

	/// <summary>
	/// Takes the longer side as width and the shorter side as height, whatever the orientation.
	/// When either factor exceeds 1, the Y factor is made equal to the X factor, giving uniform
	/// scaling. For example, 2048×1536 gives X=2.133 and Y=2.4, so both factors become 2.133 while
	/// the real Y factor stays 2.4.
	/// </summary>
	public static void handleResize()
	{
		float num = default(float);
		float num2 = default(float);
		if (s_fixedWidth > s_fixedHeight)
		{
			num = s_fixedWidth;
			num2 = s_fixedHeight;
		}
		else
		{
			num = s_fixedHeight;
			num2 = s_fixedWidth;
		}

		if (num == 2048f)
		{
			s_factor = 2f;
		}

		float num3 = num / ((float)s_simulatedScreenWidth * 1f);
		float num4 = num2 / ((float)s_simulatedScreenHeight * 1f);
		s_realScreenXFactor = num3;
		// A 640-high screen wider than 1000 pixels is scaled as if it were 960 wide. The extra
		// width is kept in s_screenWidthPadding and s_screenAspect is set to 0.
		if (num2 == 640f && num > 1000f)
		{
			num3 = num2 * 1.5f / ((float)s_simulatedScreenWidth * 1f);
			num4 = num2 / ((float)s_simulatedScreenHeight * 1f);
			s_screenAspect = 0;
			s_screenWidthPadding = num - num2 * 1.5f;
		}

		if (num3 > 1f || num4 > 1f)
		{
			s_screenXFactor = num3;
			s_screenYFactor = s_screenXFactor;
		}
		else
		{
			s_screenXFactor = num3;
			s_screenYFactor = num4;
		}

		s_realScreenYFactor = num4;
	}

	public virtual object enabled
	{
		set
		{
			m_enabled = RuntimeServices.UnboxBoolean(value);
		}
	}

	/// <summary>
	/// Recomputes every factor from the stored s_fixedWidth and s_fixedHeight.
	/// </summary>
	public static void resetEverything()
	{
		s_initialized = false;
		initialize();
	}

	public static float simulatedToRealXFactor
	{
		get
		{
			return s_screenXFactor / s_realScreenXFactor;
		}
	}

	public static string assetPath()
	{
		return s_assetPath;
	}

	/// <summary>
	/// Unlike XFactor, this does not run initialize first.
	/// </summary>
	public static float screenXFactor()
	{
		return s_screenXFactor;
	}

	public static void fixResolution()
	{
		// Limits the aspect ratio to 3:2. For example, a 1136×640 screen is treated as 960 wide,
		// with s_fixedX = 88.
		float num = s_fixedWidth / s_fixedHeight;
		if (num > 1.5f)
		{
			s_fixedWidth = s_fixedHeight * 1.5f;
		}

		s_fixedX = ((float)Screen.width - s_fixedWidth) * 0.5f;
	}

	public static int count()
	{
		return s_instances.Count;
	}

	public static Array instances()
	{
		return s_instances;
	}

	private static void retain(UIElement p_element)
	{
		s_instances.Add(p_element);
	}

	private static void release(UIElement p_element)
	{
		s_instances.Remove(p_element);
	}

	public static Array getInstances()
	{
		return s_instances;
	}
}
