/*
 * Wraps a GUIStyle for text. The constructor and setters convert loosely typed values into style
 * fields. Fonts resolve through a fallback chain. Bold and italic are stored separately and
 * combined into one font style. The font size is scaled by UIElement's current horizontal screen
 * factor.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UIFontStyle
{
	private GUIStyle m_style;

	private bool m_bold;

	private bool m_italic;

	private double m_size;

	public UIFontStyle()
	{
		m_style = new GUIStyle();
	}

	public UIFontStyle(string p_font, Color p_color)
	{
		m_style = new GUIStyle();
		m_style.font = loadFont(p_font);
		m_style.normal.textColor = p_color;
	}

	/// <summary>
	/// Tries the name prefixed with UIElement's asset path, then the bare name, and finally a fixed
	/// default font, logging a message when it falls back to the default.
	/// </summary>
	private Font loadFont(string p_font)
	{
		Font font = null;
		string value = null;
		value = p_font.Insert(0, UIElement.assetPath());
		font = Resources.Load(value) as Font;
		// The cast makes the check use Unity's object equality, which also treats a destroyed
		// asset as null.
		if (null == (UnityEngine.Object)font)
		{
			font = Resources.Load(p_font) as Font;
		}
		if (null == (UnityEngine.Object)font)
		{
			font = (Font)Resources.Load("Fonts/USCORERGH17");
			Debug.Log("revert to default font");
		}
		return font;
	}

	public virtual GUIStyle style
	{
		get
		{
			return m_style;
		}
	}

	public virtual object font
	{
		set
		{
			m_style.font = loadFont((string)value);
		}
	}

	public virtual object color
	{
		set
		{
			m_style.normal.textColor = (Color)value;
		}
	}

	public virtual object bold
	{
		set
		{
			m_bold = RuntimeServices.UnboxBoolean(value);
			checkStyle();
		}
	}

	public virtual object italic
	{
		set
		{
			m_italic = RuntimeServices.UnboxBoolean(value);
			checkStyle();
		}
	}

	/// <summary>
	/// Either setter recomputes the style from both flags, so the order in which they are set does
	/// not matter.
	/// </summary>
	private void checkStyle()
	{
		if (m_bold && m_italic)
		{
			m_style.fontStyle = FontStyle.BoldAndItalic;
		}
		else if (m_bold)
		{
			m_style.fontStyle = FontStyle.Bold;
		}
		else if (m_italic)
		{
			m_style.fontStyle = FontStyle.Italic;
		}
		else
		{
			m_style.fontStyle = FontStyle.Normal;
		}
	}

	public virtual object fontSize
	{
		set
		{
			double num = default(double);
			// The size is converted from simulated units to pixels and then truncated. For
			// example, 20 with a factor of 2.133 gives 42.67, and the style gets 42.
			num = RuntimeServices.UnboxDouble(value);
			num *= (double)UIElement.screenXFactor();
			m_size = num;
			m_style.fontSize = (int)num;
		}
	}

	public virtual object alignment
	{
		set
		{
			// Any other string leaves the current alignment unchanged; only these exact lower-case
			// names are recognised.
			object obj = value;
			if (RuntimeServices.EqualityOperator(obj, "center"))
			{
				m_style.alignment = TextAnchor.MiddleCenter;
			}
			else if (RuntimeServices.EqualityOperator(obj, "left"))
			{
				m_style.alignment = TextAnchor.MiddleLeft;
			}
			else if (RuntimeServices.EqualityOperator(obj, "right"))
			{
				m_style.alignment = TextAnchor.MiddleRight;
			}
			else if (RuntimeServices.EqualityOperator(obj, "bottomcenter"))
			{
				m_style.alignment = TextAnchor.LowerCenter;
			}
			else if (RuntimeServices.EqualityOperator(obj, "bottomleft"))
			{
				m_style.alignment = TextAnchor.LowerLeft;
			}
			else if (RuntimeServices.EqualityOperator(obj, "bottomright"))
			{
				m_style.alignment = TextAnchor.LowerRight;
			}
			else if (RuntimeServices.EqualityOperator(obj, "topcenter"))
			{
				m_style.alignment = TextAnchor.UpperCenter;
			}
			else if (RuntimeServices.EqualityOperator(obj, "topleft"))
			{
				m_style.alignment = TextAnchor.UpperLeft;
			}
			else if (RuntimeServices.EqualityOperator(obj, "topright"))
			{
				m_style.alignment = TextAnchor.UpperRight;
			}
		}
	}

	public virtual object wrap
	{
		set
		{
			m_style.wordWrap = RuntimeServices.UnboxBoolean(value);
		}
	}

	public virtual object richText
	{
		set
		{
			m_style.richText = RuntimeServices.UnboxBoolean(value);
		}
	}
}
