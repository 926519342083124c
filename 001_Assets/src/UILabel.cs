/*
 * Draws text with Unity's immediate-mode GUI, with an optional drop shadow, a single outline,
 * extra outline rings, rotation about the label's centre and a steady upward drift. fromJSON
 * gathers the text settings into a UIFontStyle and applies it as the working GUIStyle. It then
 * assigns the text, whose setter measures the string and resizes the label when wrapping is off.
 * Each effect is drawn by calling GUI.Label many times on m_rect at shifted positions and putting
 * m_rect back afterwards. The font size is recomputed from m_baseTextSize whenever scale or
 * fontScale is set.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class UILabel : UIContainer
{
    /// <summary>
    /// When true, render draws one ring of copies in m_strokeColor, m_strokeWeight units out from
    /// the text.
    /// </summary>
    protected bool      m_outline;
    protected Color     m_strokeColor;
    protected float     m_strokeWeight;
    protected bool      m_outStroke;
    /// <summary>
    /// Extra outline rings, each with its own colour and weight, drawn in array order before the
    /// single outline.
    /// </summary>
    protected StrokeInfo[]      m_outStrokes;
    /// <summary>
    /// Pivot for rotation, reused on every frame that rotates.
    /// </summary>
    protected Vector2   m_vector = new Vector2();

    /// <summary>
    /// Set once an alignment is given; the text setter then only grows the label and keeps it
    /// centred horizontally, instead of fitting it exactly to the text.
    /// </summary>
    protected bool m_aligned ;

    protected GUIStyle m_style = new GUIStyle();

    protected string m_text;

    protected bool m_wrap ;

    /// <summary>
    /// Font size before scaling, already multiplied by XFactor; scale and fontScale multiply it to
    /// get the live fontSize.
    /// </summary>
    protected float m_baseTextSize ;

    protected UIFontStyle m_fontStyle ;

    protected bool m_shadow ;
    /// <summary>
    /// Start of the shadow's diagonal offset, in multiples of the per-font step computed in
    /// drawShadow.
    /// </summary>
    protected float m_shadowOff;

	protected bool m_richText;

    protected bool m_bold;
    protected bool m_italic;

    /// <summary>
    /// Units per second divided by ten that update moves the label upward; zero keeps it still.
    /// </summary>
    protected float m_moveSpeed;

    public UILabel( bool p_init ) : base( p_init )
    {
        
    }

    /// <summary>
    /// Draws in back-to-front order: shadow, extra rings, outline, then the base content, then the
    /// label text on top. The order matters because later GUI.Label calls cover earlier ones.
    /// </summary>
    public override void render()
    {
        if (visible)
        {
            GUI.enabled = m_enabled;
            Matrix4x4 matOld = default(Matrix4x4);
            // Only positive angles rotate; the old GUI.matrix is kept so rotation does not leak
            // into controls drawn later.
            if (m_rotation > 0)
            {
                matOld = GUI.matrix;
                m_vector.x = rect.x + rect.width * 0.5f;
                m_vector.y = rect.y + rect.height * 0.5f;
                GUIUtility.RotateAroundPivot(m_rotation, m_vector);
            }
            if (m_shadow) drawShadow();
            if( m_outStroke )
            {
                StrokeInfo p;
                for( int i=0; i<m_outStrokes.Length; i++ )
                {
                    p = m_outStrokes[i] as StrokeInfo;
                    drawOutline(p.color, p.weight);
                }          
            }
            if( m_outline ) drawOutline( m_strokeColor, m_strokeWeight ) ;
            
            // The container's alpha is copied into the draw colour so fading also applies to the
            // text and its children.
            m_drawColor.a = alpha;
            GUI.color = m_drawColor;

            base.render();

            GUI.color = m_drawColor;
            
            GUI.Label(m_rect, m_text, m_style);
            GUI.color = Color.white;

            //restore rotation matrix
            if (m_rotation > 0) GUI.matrix = matOld;

            GUI.enabled = true;
        }
    }

    /// <summary>
    /// Fakes a soft shadow by drawing many faint black copies along a diagonal, so overlapping
    /// copies build up darker where they coincide.
    /// </summary>
    private void drawShadow()
    {
        GUIStyle bakStyle = m_style;
        Color originalColor = m_style.normal.textColor;
        Color col = Color.black;
        m_style.normal.textColor = col;

        float ox = rect.x;
        float oy = rect.y;

        col.a = alpha * 0.08f;
        GUI.color = col;

        float xMax, yMax, xMin, yMin;

        float xMaxStep, yMaxStep;
        // The steps grow with font size and screen factors; for example, fontSize 20 and XFactor 1
        // give an xMaxStep of 0.3.
        xMaxStep = m_style.fontSize * 0.015f * XFactor;
        yMaxStep = m_style.fontSize * 0.02f * YFactor;

        xMin = ox + 2 * xMaxStep - 1;
        yMin = oy - 1;
        xMax = ox + 0 * xMaxStep + 1;
        yMax = oy + 2 * yMaxStep + 1;

        // With xMaxStep 0.3 the span xMax-xMin is 2-0.6=1.4, so the loop draws about 15 copies 0.1
        // apart, each shifted equally in x and y, starting m_shadowOff steps out.
        for (float i = m_shadowOff*xMaxStep; i <= m_shadowOff * xMaxStep+ xMax-xMin; i += 0.1f)
        {
            m_rect.x = i + ox;
            m_rect.y = i + oy;
            GUI.Label(m_rect, m_text, m_style);
        }

        //restore
        m_rect.x = ox;
        m_rect.y = oy;
        m_style.normal.textColor = originalColor;
        
        m_style = bakStyle;
    }

    /// <summary>
    /// Draws a hollow square ring of text copies around the original position in the stroke colour,
    /// then restores m_rect and the text colour so the main label draws normally.
    /// </summary>
    private void drawOutline(Color p_strokeColor, float p_strokeWeight)
    {
        GUIStyleState styleState = null;
        styleState = m_style.normal;

        Color bgColor = styleState.textColor;

        styleState.textColor = p_strokeColor;

        float orgX, orgY;
        orgX = m_rect.x;
        orgY = m_rect.y;

        float step = 1;
        
        step = 1 / step;
        // step is 1 here, so the stroke's alpha is just multiplied by the label's alpha and the
        // weight is unchanged.
        p_strokeColor.a = p_strokeColor.a * alpha * step;

        p_strokeWeight *= step;

        GUI.color = p_strokeColor;

        float xMax, yMax, xMin, yMin;
        xMax = xMin = yMax = yMin = 0;

        float xns, yns;
        xns = 0;
        yns = 0;
        xns = step * XFactor;
        yns = step * YFactor;

        xMin = orgX - p_strokeWeight * xns;
        yMin = orgY - p_strokeWeight * yns;
        xMax = orgX + p_strokeWeight * xns;
        yMax = orgY + p_strokeWeight * yns;

        // Top and bottom rows first; with weight 2 and both factors 1, x runs -2..2 giving 5
        // copies at y-2 and 5 at y+2.
        for (m_rect.x = xMin; m_rect.x <= xMax; m_rect.x += xns)
        {
            m_rect.y = yMin;
            GUI.Label(m_rect, m_text, m_style);
            m_rect.y = yMax;
            GUI.Label(m_rect, m_text, m_style);
        }

        // Then the left and right columns between the rows, excluding the corners already drawn;
        // in the same example y runs -1..1 for 6 more copies, 16 in total.
        m_rect.y = yMin + yns;
        for (; m_rect.y < yMax; m_rect.y += yns)
        {

            m_rect.x = xMin;
            GUI.Label(m_rect, m_text, m_style);
            m_rect.x = xMax;
            GUI.Label(m_rect, m_text, m_style);
        }

        //restore
        m_rect.x = orgX;
        m_rect.y = orgY;

        styleState.textColor = bgColor;
    }

    /// <summary>
    /// Setting text measures it with the current style and resizes the label unless word wrap is
    /// on; with wrap the size stays as laid out.
    /// </summary>
    public virtual string text
    {
        get { return m_text; }
        set
        {
            // Unchanged text returns early, so repeated assignments cost no measuring or resizing.
            if (value == m_text) return;

            m_text = value;
            Vector2 size = m_style.CalcSize( new GUIContent( m_text ) );

            if (m_aligned && !m_wrap)
            {
                // Grows only, never shrinks. For example, width 100 and a 140-wide string at
                // XFactor 1 give width 140 and x moved left by 20, so the text stays centred.
                // Height grows without moving y.
                if (size.x > realWidth) { float tmpW = width; width = size.x / XFactor; x = x - (width - tmpW) / 2; };
                if (size.y > realHeight) { float tmpH = height; height = size.y / getRealYFactor(); }
            }
            else if (!m_wrap)
            {
                // Without alignment the label fits the text exactly, converting from screen pixels
                // back to layout units.
                width = size.x / XFactor;
                height = size.y / YFactor;
            }
        }
    }

    public virtual object localText
    {
        set
        {
            // A null value is ignored; otherwise the value's string is used as a lookup key and
            // the result goes through the text setter.
            if (!RuntimeServices.EqualityOperator(null, value)) text = Localization.getString(value.ToString());
        }
    }

    public virtual object style
    {
        set
        {
            m_fontStyle = RuntimeServices.Coerce(value, typeof(UIFontStyle)) as UIFontStyle;
            // The working GUIStyle is replaced by the one held by the UIFontStyle, so later size,
            // colour and alignment changes act on that object.
            m_style = (value as UIFontStyle).style;
        }
    }

    public virtual GUIStyle getStyle()
    {
        return m_style;
    }

    public virtual object alignment
    {
        set
        {
            m_style.alignment = (TextAnchor)value;
            m_aligned = true;
        }
    }

    public virtual Color color
    {
        get { return m_style.normal.textColor; }
        set { m_style.normal.textColor = value; }
    }

    public virtual int size
    {
        get { return m_style.fontSize; }
        // Stores the base size so that later scale or fontScale changes can derive fontSize; for
        // example, size 20 with XFactor 1.5 gives a base of 30, and scale 0.5 then gives fontSize
        // 15.
        set { m_style.fontSize = value; m_baseTextSize = value * XFactor; }
    }

    public virtual object wrap
    {
        set
        {
            m_wrap = RuntimeServices.UnboxBoolean(value);
            m_style.wordWrap = m_wrap;
        }
    }

    public virtual object font
    {
        set
        {         
            object fp = RuntimeServices.Coerce(value, typeof(object)) as object;
			// Tries the value under assetPath() first, then as a plain resource path.
			Font font = Resources.Load(assetPath() + fp ) as Font;
            if( null == font ){
                fp = RuntimeServices.Coerce(value, typeof(string)) as string;
                font = Resources.Load((string)fp) as Font;
            };
            // Falls back to a fixed default font and logs it, so m_style.font is not left null by
            // a bad name.
            if (null == font)
            {
                font = Resources.Load("Fonts/USCORERGH17") as Font;
                Debug.Log("revert to default font");
            }
            m_style.font = font;
        }
    }

    /// <summary>
    /// Missing keys keep their defaults. bool.Parse and float.Parse throw on values that are
    /// present but malformed.
    /// </summary>
    public override void fromJSON(Hashtable p_obj, bool p_isChild)
    {
        UIFontStyle style = new UIFontStyle();

        string fontName = null;
        string alignment = null;
        string color = null;
        bool wrap = false;
        float size = 0;
        string text = null;
        string bSetting = null;
        bool rText = false;

        //Texts
        if (!RuntimeServices.EqualityOperator(null, p_obj["font"])) fontName = p_obj["font"].ToString();
        if (!RuntimeServices.EqualityOperator(null, p_obj["alignment"])) alignment = p_obj["alignment"].ToString();
        if (!RuntimeServices.EqualityOperator(null, p_obj["textColor"])) color = p_obj["textColor"].ToString();
        if (!RuntimeServices.EqualityOperator(null, p_obj["wrapText"])) wrap = bool.Parse(p_obj["wrapText"].ToString());
        if (!RuntimeServices.EqualityOperator(null, p_obj["size"])) size = float.Parse(p_obj["size"].ToString());
        if (!RuntimeServices.EqualityOperator(null, p_obj["text"])) text = p_obj["text"].ToString();
        if (!RuntimeServices.EqualityOperator(null, p_obj["bold"])) bSetting = p_obj["bold"].ToString();
        if (!RuntimeServices.EqualityOperator(null, p_obj["richText"])) rText = bool.Parse(p_obj["richText"].ToString());

        if( !string.IsNullOrEmpty(fontName) ) style.font = fontName;
        // A size of 0 means none given, so the UIFontStyle keeps its own font size and
        // m_baseTextSize stays as it was.
        if (size != 0){ style.fontSize = size; m_baseTextSize = size * XFactor; };
        if (!string.IsNullOrEmpty(bSetting)) style.bold = bool.Parse(bSetting);
        // With no textColor key the text is white.
        if (!string.IsNullOrEmpty(color)) style.color = ColorUtility.HexToRGB(color);
        else style.color = Color.white;
       
        if (!string.IsNullOrEmpty(alignment)) { style.alignment = alignment; m_aligned = true; };

        // Wrapping is only ever turned on here; a false value leaves m_wrap as it was.
        if (wrap) { style.wrap = wrap; m_wrap = wrap; };

        style.richText = rText;
        m_richText = rText;

        //Edge
        if (!RuntimeServices.EqualityOperator(null, p_obj["strokeColor"]))
        {
            // A stroke colour alone enables the outline at weight 1; a strokeWeight key read next
            // overrides that weight.
            m_outline = true;
            m_strokeColor = ColorUtility.HexToRGB(p_obj["strokeColor"].ToString());
            m_strokeWeight = 1;
        }

        if (!RuntimeServices.EqualityOperator(null, p_obj["strokeWeight"])) m_strokeWeight = UnityScript.Lang.UnityBuiltins.parseFloat(p_obj["strokeWeight"].ToString());
        
        if( !RuntimeServices.EqualityOperator(null,p_obj["outStroke"]))
        {
            m_outStroke = true;
            // Each entry must be an object with color and weight keys; otherwise the ToString
            // calls fail.
            UnityScript.Lang.Array arrays = new UnityScript.Lang.Array( (p_obj["outStroke"] as ArrayList).ToArray() ) ;
            Hashtable objStroke;
            StrokeInfo info = null;
            m_outStrokes = new StrokeInfo[ arrays.length ];
            for( int i=0; i<arrays.length; i++ ){
                objStroke = arrays[i] as Hashtable;
                Color color1 = ColorUtility.HexToRGB( objStroke["color"].ToString() );
                float weight1 = UnityScript.Lang.UnityBuiltins.parseFloat( objStroke["weight"].ToString() );
                info = new StrokeInfo( color1, weight1 );
                m_outStrokes[i] = info;
            }
        }

        if (!RuntimeServices.EqualityOperator(null, p_obj["shadow"])) m_shadow = bool.Parse(p_obj["shadow"].ToString());
        if (!RuntimeServices.EqualityOperator( null, p_obj["shadowOff"])) m_shadowOff = float.Parse(p_obj["shadowOff"].ToString());
        
        if( !RuntimeServices.EqualityOperator(null,p_obj["moveSpeed"]))
        {
            m_moveSpeed = UnityScript.Lang.UnityBuiltins.parseFloat( p_obj["moveSpeed"].ToString() );
        }

        // The style is applied before the text is assigned, so the text setter measures with the
        // configured font, size and wrap.
        this.style = style;
        
        base.fromJSON(p_obj, p_isChild);
        // Text is assigned after the style and base.fromJSON have run, so the resizing in the text
        // setter uses the final style and the label's current width and position.
        this.text = text;
        // localText runs last, so when both keys are present the localized string replaces the
        // plain text.
        this.localText = p_obj["localText"];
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
            // fontSize is truncated to an int; for example, a base of 30 at scale 0.55 gives 16.
            m_style.fontSize = (int)(m_baseTextSize * value);
        }
    }

    public virtual bool richText{
        get { return m_style.richText; }
        set { m_style.richText = value; }
    }

    /// <summary>
    /// Same derivation as scale, but driven by the font scale value instead of the element scale.
    /// </summary>
    public override object fontScale
    {
        set
        {
            base.fontScale = value;
            float fs = RuntimeServices.UnboxSingle(value);
            m_style.fontSize = (int)(m_baseTextSize * fs);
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
    /// Combines the bold and italic flags into Unity's single fontStyle value.
    /// </summary>
    private void checkStyle()
    {
        if (m_bold && m_italic) m_style.fontStyle = FontStyle.BoldAndItalic;
        else if (m_bold) m_style.fontStyle = FontStyle.Bold;
        else if (m_italic) m_style.fontStyle = FontStyle.Italic;
    }

    /// <summary>
    /// Resizes the label to its text on demand, dividing measured pixels by the screen factors to
    /// get layout units.
    /// </summary>
    public virtual void shrinkToSize(){
        GUIContent cont = new GUIContent( m_text );
        Vector2 size = m_style.CalcSize( cont );
        float wx = size.x;
        float hy = size.y;
        float yFactor = getRealYFactor();
        if (m_wrap)
        {
            // With wrap on, the width is kept and only the height is fitted to the wrapped line
            // count at the current rect width.
            float cH = m_style.CalcHeight(cont, rect.width);
            height = cH / yFactor;

        }
        else
        {
            width = wx / XFactor;
            height = hy / yFactor;
        }
    }
    
    public override void update()
    {
        base.update();
        if( m_moveSpeed != 0 ){
            // The label drifts upward at moveSpeed*10 units per second; for example, moveSpeed 2
            // moves it 20 units a second, independent of frame rate.
            y -= Time.deltaTime * 10* m_moveSpeed;
        }
    }

    public virtual object textColor
    {
        set
        {
            // Parses a hex string onto the stored UIFontStyle rather than m_style; style must have
            // been set first, or m_fontStyle is null.
            m_fontStyle.color = ColorUtility.HexToRGB(RuntimeServices.Coerce(value, typeof(string)) as string);
        }
    }

    public virtual object outline{
        set{ m_outline = RuntimeServices.UnboxBoolean(value); }
    }

    public virtual Color strokeColor{
        get{ return m_strokeColor; }
        set{ m_strokeColor = value; }
    }

    public virtual float strokeWeight{
        get{ return m_strokeWeight; }
        set{ m_strokeWeight = value; }
    }

    public virtual bool shadow{
        get{ return m_shadow; }
        set{ m_shadow = value; }
    }

    public virtual float shadowOff{
        get{ return m_shadowOff; }
        set{ m_shadowOff = value; }
    }

    public virtual float moveSpeed{
        get{ return m_moveSpeed; }
        set{ m_moveSpeed = value; }
    }
}
