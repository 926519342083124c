/// <summary>
/// Draws a text label with an optional icon child. Drop shadow, outer strokes and outline are all
/// made by drawing the same text again at offset positions, and the main text is then drawn over
/// them. fromJSON reads label keys into a UIFontStyle and assigns it through style before setting
/// text, so the text setter measures with the new font. Each text change re-measures through
/// shrinkToSize, which sizes the box from m_style and centres the first-child icon vertically.
/// m_style and m_rect are shared by every drawing pass, and each pass moves or recolours them and
/// then restores them.
/// </summary>
[System.Serializable]
public class UIImageLabel : UIContainer
{
	protected float m_initWidth;
	protected float m_initHeight;
	protected float m_initX;
	protected float m_initY;
	protected float m_maxWidth;

	protected UIImage m_uiImage;

	protected bool m_outline;
	protected UnityEngine.Color m_strokeColor;
	protected float m_strokeWeight;

	protected bool m_outStroke;
	protected StrokeInfo[] m_outStrokes;

	protected UnityEngine.Vector2 m_vector = new UnityEngine.Vector2();
	protected bool m_aligned;

	protected UnityEngine.GUIStyle m_style;
	protected string m_text;

	protected bool m_wrap;
	protected float m_baseTextSize;

	protected UIFontStyle m_fontStyle;

	protected bool m_shadow;
	protected float m_shadowOff;

	protected bool m_richText;
	protected bool m_bold;
	protected bool m_italic;

	protected float m_moveSpeed;

	public UIImageLabel(bool p_init) : base(p_init)
	{
		m_style = new UnityEngine.GUIStyle();
	}

	public override void render()
	{
		UIImageLabel This = this;
		UnityEngine.Matrix4x4 _matrix = new UnityEngine.Matrix4x4();
		if (visible)
		{
			UnityEngine.GUI.enabled = m_enabled;
			// The GUI matrix is saved so it can be restored at the end, and rotation pivots on the
			// rect centre, e.g. rect (100,50,200,40) gives pivot (200,70); zero or negative
			// rotation leaves the matrix alone.
			if (m_rotation > 0)
			{
				_matrix = UnityEngine.GUI.matrix;
				m_vector.x = rect.x + rect.width * 0.5f;
				m_vector.y = rect.y + rect.height * 0.5f;
				UnityEngine.GUIUtility.RotateAroundPivot(m_rotation, m_vector);
			}

			// Draw order matters because later labels cover earlier ones: shadow first, then outer
			// strokes, then outline, then the base content and the main text on top.
			if (m_shadow) This.drawShadow();

			if (m_outStroke)
			{
				StrokeInfo _strokeInfo = null;
				
				// m_outStrokes is allocated only in fromJSON, in the same branch that sets
				// m_outStroke, so the two stay paired.
				for (int i =0; i < m_outStrokes.Length;i++)
				{
					_strokeInfo = m_outStrokes[i] as StrokeInfo;
					This.drawOutline(_strokeInfo.color, _strokeInfo.weight);
				}
			}

			if (m_outline) This.drawOutline(m_strokeColor, m_strokeWeight);

			m_drawColor.a = alpha;
			UnityEngine.GUI.color = m_drawColor;
			
			base.render();
			// GUI.color is set again after base.render so the main text is tinted with m_drawColor
			// whatever the base drawing left behind.
			UnityEngine.GUI.color = m_drawColor;
			UnityEngine.GUI.Label(m_rect, m_text, m_style);
			// Reset to white so GUI drawing after this label is not tinted.
			UnityEngine.GUI.color = UnityEngine.Color.white;
			if (m_rotation > 0) UnityEngine.GUI.matrix = _matrix;

			UnityEngine.GUI.enabled = true;
		}
	}

	private void drawShadow()
	{
		UnityEngine.GUIStyle _labelStyle = m_style;
		UnityEngine.Color _textColor = m_style.normal.textColor;
		UnityEngine.Color _shadowColor = UnityEngine.Color.black;
		m_style.normal.textColor = _shadowColor;
		float _x = rect.x;
		float _y = rect.y;

		// Each pass uses only 8% of the label alpha, so the overlapping passes build up into a
		// soft shadow.
		_shadowColor.a = alpha*0.08f;
		UnityEngine.GUI.color = _shadowColor;
		float _Xmax;
		float _Ymax;
		float _Xmin;
		float _Ymin;
		float _temp;
		float _YTemp;

		// Worked example with fontSize 20 and XFactor 1: _temp is 0.3, _Xmin is x-0.4 and _Xmax is
		// x+1, so the span is 1.4; with shadowOff 2 the loop runs i from 0.6 to 2.0 in 0.1 steps,
		// about 15 passes.
		_temp = m_style.fontSize * 0.015f * XFactor;
		_YTemp = m_style.fontSize * 0.02f * YFactor;

		_Xmin = _x + 2 * _temp - 1; //左上
		_Ymin = _y - 1;

		_Xmax = _x + 0 * _temp + 1; //右下
		_Ymax = _y + 2 * _YTemp + 1;

		// The same offset i is added to both x and y, so the copies are smeared diagonally down
		// and right. The span is 2 - 2*_temp, so when _temp exceeds 1 (fontSize above about 66 at
		// XFactor 1) the loop draws nothing.
		for (float i = m_shadowOff * _temp; i <= (m_shadowOff * _temp) + (_Xmax - _Xmin); i += 0.1f)
		{
			m_rect.x = i + _x;
			m_rect.y = i + _y;
			UnityEngine.GUI.Label(m_rect, m_text, m_style);
		}
		// m_rect is restored because render draws the main text at m_rect right after this.
		m_rect.x = _x;
		m_rect.y = _y;
		
		m_style.normal.textColor = _textColor;
		m_style = _labelStyle;
	}

	/// <summary>
	/// Draws the text at every offset on the border of a square of half-size p_strokeWeight steps,
	/// but not inside it, which gives a ring of copies around the glyphs.
	/// </summary>
	private void drawOutline(UnityEngine.Color p_strokeColor, float p_strokeWeight)
	{
		UnityEngine.GUIStyleState style = null;
		style = m_style.normal;
		UnityEngine.Color _textColor = style.textColor;
		style.textColor = p_strokeColor;
		float _x = m_rect.x;
		float _y = m_rect.y;
		float _baseW = 1.0f;
		float _factor = 1.0f/_baseW;
		// The stroke alpha is scaled by the label alpha, so fading the label fades its outline
		// too.
		p_strokeColor.a *= alpha * _factor;
		p_strokeWeight *= _factor;
		UnityEngine.GUI.color = p_strokeColor;

		float _Xmax;
		float _Ymax;
		float _Xmin;
		float _Ymin;
		float _XStep;
		float _YStep;

		// Worked example with weight 2, factors 1 and x,y = 10,20: the first loop covers x 8..12
		// at y 18 and 22 (10 draws), and the second covers y 19..21 at x 8 and 12 (6 draws), 16 in
		// all.
		_XStep = _baseW * XFactor;
		_YStep = _baseW * YFactor;
		_Xmin = _x - p_strokeWeight * _XStep; //左上
		_Ymin = _y - p_strokeWeight * _YStep;

		_Xmax = _x + p_strokeWeight * _XStep; //右下
		_Ymax = _y + p_strokeWeight * _YStep;

		m_rect.x = _Xmin;
		for (; m_rect.x <= _Xmax; m_rect.x +=_XStep)
		{
			m_rect.y = _Ymin;
			UnityEngine.GUI.Label(m_rect, m_text, m_style);
			m_rect.y = _Ymax;
			UnityEngine.GUI.Label(m_rect, m_text, m_style);
		}
		// Starts one step inside and stops before _Ymax, so the corners already drawn by the first
		// loop are not drawn again.
		m_rect.y = _Ymin + _YStep;
		for (; m_rect.y < _Ymax; m_rect.y += _YStep)
		{
			m_rect.x = _Xmin;
			UnityEngine.GUI.Label(m_rect, m_text, m_style);
			m_rect.x = _Xmax;
			UnityEngine.GUI.Label(m_rect, m_text, m_style);
		}

		m_rect.x = _x;
		m_rect.y = _y;
		
		// style holds m_style.normal itself, so the stroke colour was applied to m_style and must
		// be put back here.
		style.textColor = _textColor;
	}

	public virtual string text
	{
		get
		{
			return m_text;
		}
		set
		{
			// Identical text returns early, so no re-measure or resize happens.
			if(value == m_text) return;
			
			m_text = value;

			// CalcSize gives pixels, so the sizes are divided by the X and Y factors to get
			// unscaled units.
			UnityEngine.Vector2 _dimension = m_style.CalcSize(new UnityEngine.GUIContent(m_text));

			if (m_aligned && !m_wrap)
			{
				// When aligned, the box only grows, and x moves left by half the growth to keep
				// the centre, e.g. width 100 measured at 140 with XFactor 1 gives width 140 and x
				// -= 20.
				if (!(_dimension.x <= realWidth))
				{
					float _temp = width;
					width = _dimension.x / XFactor;
					x -= (width - _temp) / 2;
				}
				if (!(_dimension.y <= realHeight))
				{
					float _temp = height;
					height = _dimension.y / getRealYFactor();
				}
			}
			else if(!m_wrap)
			{
				// Unaligned, non-wrapping text takes exactly its measured size.
				width = _dimension.x / XFactor;
				height = _dimension.y / YFactor;
			}

			// Runs in every branch and sets width and height again from the current style, also
			// placing the icon.
			shrinkToSize();
		}
	}

	public virtual object localText
	{
		set
		{
			// Null is ignored; otherwise the value is used as a key for Localization.getString and
			// goes through the text setter.
			if( null != value ) text = Localization.getString( value.ToString () );
		}
	}

	public virtual object style
	{
		set
		{
			// value must be a UIFontStyle; anything else makes the as cast null and reading .style
			// throws.
			m_fontStyle = (UIFontStyle)(value as UIFontStyle);
			m_style = (value as UIFontStyle).style;
		}
	}

	public virtual UnityEngine.GUIStyle getStyle()
	{
		return m_style;
	}

	public virtual object alignment
	{

		set
		{
			// value must be a boxed TextAnchor. Setting it marks the label aligned, which makes
			// the text setter keep the centre when growing.
			m_style.alignment = (UnityEngine.TextAnchor)value;
			m_aligned = true;
		}
	}

	public virtual UnityEngine.Color color
	{

		get
		{
			return m_style.normal.textColor;
		}

		set
		{
			m_style.normal.textColor = value;
		}
	}

	public virtual int size
	{

		get
		{
			return m_style.fontSize;
		}

		set
		{
			m_style.fontSize = value;
			// The base size is stored pre-multiplied by XFactor so scale and fontScale can rescale
			// from it, e.g. size 20 at XFactor 1.5 stores 30.
			m_baseTextSize = value * XFactor;
		}
	}

	public virtual object wrap
	{
		
		set
		{
			m_wrap = System.Convert.ToBoolean(value);
			m_style.wordWrap = m_wrap;
		}
	}

	public virtual object font
	{
		set
		{
			// Font lookup falls back in three steps: the asset path plus the value, then the value
			// alone (which must be a string), then a fixed default font with a log message.
			UnityEngine.Font _newFont = UnityEngine.Resources.Load( assetPath() + value ) as UnityEngine.Font;
			
			if( null == _newFont )
			{
				_newFont = UnityEngine.Resources.Load((string)value) as UnityEngine.Font;
			}
			
			if( null == _newFont )
			{
				_newFont = (UnityEngine.Font)UnityEngine.Resources.Load( "Fonts/USCORERGH17" );
				UnityEngine.Debug.Log( "revert to default font" );
			}
			
			m_style.font = _newFont;
		}
	}

	public override void fromJSON(System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		UIFontStyle _style = new UIFontStyle();

		string _font = null;
		string _align = null;
		string _color = null;
		bool _wrap = false;
		float _size = 0;
		string _text = null;
		string _bold = null;
		bool _richText = false;
		
		// Absent keys keep their defaults (no wrap, size 0, null text, richText off), while
		// bool.Parse and float.Parse throw on malformed values.
		if (null != p_obj["font"]) _font = p_obj["font"].ToString();
		if (null != p_obj["alignment"]) _align = p_obj["alignment"].ToString();
		if (null != p_obj["textColor"]) _color = p_obj["textColor"].ToString();
		if (null != p_obj["wrapText"]) _wrap = bool.Parse(p_obj["wrapText"].ToString());
		if (null != p_obj["size"]) _size = float.Parse(p_obj["size"].ToString());
		if (null != p_obj["text"]) _text = p_obj["text"].ToString();
		if (null != p_obj["bold"]) _bold = p_obj["bold"].ToString();
		if (null != p_obj["richText"]) _richText = bool.Parse(p_obj["richText"].ToString());
		
		if (!string.IsNullOrEmpty(_font)) _style.font = _font;
		// A size of 0 means the key was absent, so neither the style font size nor m_baseTextSize
		// is touched.
		if (_size != 0)
		{
			_style.fontSize = _size;
			 m_baseTextSize = _size * XFactor;
		} 
		if (!string.IsNullOrEmpty(_bold)) _style.bold = bool.Parse(_bold);

		if (!string.IsNullOrEmpty(_color)) _style.color = ColorUtility.HexToRGB(_color);
		else _style.color = UnityEngine.Color.white;

		if (!string.IsNullOrEmpty(_align)) 
		{
			_style.alignment = _align;
			m_aligned = true;
		}
		
		// Only a true wrapText is applied; false leaves any existing m_wrap as it was.
		if (_wrap) 
		{
			_style.wrap = _wrap;
			m_wrap = _wrap;
		}
		
		_style.richText = _richText;
		m_richText = _richText;
		
		//outline
		if (null != p_obj["strokeColor"])
		{
			// A strokeColor turns on the outline with a default weight of 1, and strokeWeight
			// below can override it.
			m_outline = true;
			m_strokeColor = ColorUtility.HexToRGB(p_obj["strokeColor"].ToString());
			m_strokeWeight = 1.0f;
		}
		if(null != p_obj["strokeWeight"]) m_strokeWeight = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["strokeWeight"].ToString());
		
		if(null != p_obj["outStroke"])
		{
			m_outStroke = true;
			// outStroke must be an ArrayList of Hashtables, each with color and weight keys; a
			// missing key throws while building the list.
			UnityScript.Lang.Array _strokeArray = (UnityScript.Lang.Array)(p_obj["outStroke"] as System.Collections.ArrayList).ToArray();
			
			System.Collections.Hashtable _item;
			string _color2;
			float _wight;
			UnityEngine.Color _color3;
			
			StrokeInfo _strokeInfo = null;

			m_outStrokes = new StrokeInfo[_strokeArray.length];

			for(int i =0; i< _strokeArray.length; i++)
			{
				_item = (_strokeArray[i] as System.Collections.Hashtable);
				_color2 = _item["color"].ToString();
				_wight = UnityScript.Lang.UnityBuiltins.parseFloat(_item["weight"].ToString());
				_color3 = ColorUtility.HexToRGB(_color2);
				
				_strokeInfo = new StrokeInfo(_color3, _wight);
				m_outStrokes[i] = _strokeInfo;
			}
		}
		
		//shadow
		if (null != p_obj["shadow"]) m_shadow = bool.Parse(p_obj["shadow"].ToString());
		if (null != p_obj["shadowOff"]) m_shadowOff = float.Parse(p_obj["shadowOff"].ToString());
		
		if (null != p_obj["moveSpeed"]) m_moveSpeed = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["moveSpeed"].ToString());
		if (null != p_obj["maxWidth"]) m_maxWidth = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["maxWidth"].ToString());
		
		// style is assigned before text so CalcSize in the text setter uses the new font. A
		// non-null localText then replaces text, which re-measures a second time.
		style = _style;
		text = _text;
		localText = p_obj["localText"];

		// When the first child is a UIImage it becomes the icon that shrinkToSize makes room for.
		m_uiImage = getChildAt(0) as UIImage;
		if(null != p_obj["width"]) m_initWidth = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["width"].ToString());
		if(null != p_obj["x"]) m_initX = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["x"].ToString());
	}

	public override void dispose()
	{
		base.dispose();
		m_fontStyle = null;
		m_style = null;
		m_text = null;
		m_outStrokes = null;
	}

	public override float scale
	{
		set
		{
			base.scale = value;
			// The cast truncates, e.g. a base size of 30 at scale 0.55 gives 16.5 and then
			// fontSize 16.
			m_style.fontSize = (int)(m_baseTextSize * value);
		}
	}

	public virtual bool richText
	{
		get
		{
			return m_style.richText;
		}
		set
		{
			m_style.richText = value;
		}
	}

	public override object fontScale
	{
		set
		{
			base.fontScale = value;
			float _value = System.Convert.ToSingle(value);
			// Same rule as scale, but the value is converted with Convert.ToSingle first.
			m_style.fontSize = (int)(m_baseTextSize * _value);
		}
	}

	public virtual object bold
	{
		set
		{
			m_bold = System.Convert.ToBoolean(value);
			checkStyle();
		}
	}

	public virtual object italic
	{
		set
		{
			m_italic = System.Convert.ToBoolean(value);
			checkStyle();
		}
	}

	private void checkStyle()
	{		
		if (m_bold && m_italic) m_style.fontStyle = UnityEngine.FontStyle.BoldAndItalic;
		else if (m_bold) m_style.fontStyle = UnityEngine.FontStyle.Bold;
		else if (m_italic) m_style.fontStyle = UnityEngine.FontStyle.Italic;
	}

	public virtual void shrinkToSize()
	{
		UnityEngine.GUIContent _content = new UnityEngine.GUIContent(m_text);
		UnityEngine.Vector2 _dimension = m_style.CalcSize(_content);
		float _width = _dimension.x;
		float _height = _dimension.y;

		float _YFactor = getRealYFactor();

		// With wrap on, width is the one-line text width capped at m_maxWidth and height is the
		// wrapped height. For example, 300 px text with maxWidth 200 gets width 200. When
		// m_maxWidth is 0 every width takes the else branch, so width becomes 0.
		if (m_wrap)
		{
			float _textHeight = m_style.CalcHeight(_content, rect.width) / _YFactor;
			float _newTextWidth = _width / XFactor;
			if (!(_newTextWidth >= m_maxWidth))
			{
				width = _newTextWidth;
				height = _textHeight;
			}
			else
			{
				width = m_maxWidth;
				height = m_style.CalcHeight(_content, rect.width) / _YFactor;
			}
		}
		else
		{
			width = _width / XFactor;
			height = _height / _YFactor;
		}

		// The icon's x offset is added to the width only while resetDock lays out the label. It is
		// then taken off again and x is moved right by the same amount; e.g. icon x -30 adds 30
		// for docking, then restores width and shifts x by +30.
		if (null != m_uiImage) width += System.Math.Abs(m_uiImage.x);
		resetDock();

		if (null != m_uiImage)
		{
			width -= System.Math.Abs(m_uiImage.x);
			// Centres the icon on the one-line text height, e.g. text 40 and icon 20 gives y 10.
			m_uiImage.y = (_height / _YFactor - m_uiImage.simulatedHeight) * 0.5f;
			x += System.Math.Abs(m_uiImage.x);
		}
	}

	public virtual object image
	{
		set
		{
			if (null != m_uiImage) m_uiImage.image = value;
		}
	}

	public virtual void showIcon(bool p_showIcon)
	{
		// true reacquires the first child if the icon was dropped; false hides it and drops the
		// reference so sizing ignores it, and both cases resize.
		if (p_showIcon) 
		{
			if (null == m_uiImage) 
			{
				m_uiImage = getChildAt(0) as UIImage;
				if (null != m_uiImage) m_uiImage.visible = true;
			}
			else m_uiImage.visible = true;
		}
		else 
		{
			if (null != m_uiImage) m_uiImage.visible = false;
			m_uiImage = null;
		}
		shrinkToSize();
	}
	
	public override void update()
	{
		base.update();
		// Moves up each frame by deltaTime*10*moveSpeed, e.g. moveSpeed 3 rises 30 units per
		// second.
		if (0 != m_moveSpeed) y = y - UnityEngine.Time.deltaTime * 10 * m_moveSpeed;
	}

	public virtual object textColor
	{
		set
		{
			// This writes to m_fontStyle, which is null until style has been assigned.
			m_fontStyle.color = ColorUtility.HexToRGB((string)value);
		}
	}

	public virtual object outline
	{
		set
		{
			m_outline = System.Convert.ToBoolean(value);
		}
	}

	public virtual UnityEngine.Color strokeColor
	{
		get
		{
			return m_strokeColor;
		}
			set
		{
			m_strokeColor = value;
		}
	}

	public virtual float strokeWeight
	{
		get
		{
			return m_strokeWeight;
		}
		set
		{
			m_strokeWeight = value;
		}
	}

	public virtual bool shadow
	{
		get
		{
			return m_shadow;
		}
		set
		{
			m_shadow = value;
		}
	}

	public virtual float shadowOff
	{
		get
		{
			return m_shadowOff;
		}
		set
		{
			m_shadowOff = value;
		}
	}

	public virtual float moveSpeed
	{
		get
		{
			return m_moveSpeed;
		}
		set
		{
			m_moveSpeed = value;
		}
	}
}
