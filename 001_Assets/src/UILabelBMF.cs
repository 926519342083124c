/*
 * Shows text as a row of image children, one per character. Each character's image is loaded from
 * a resource path built from the character itself. fromJSON loads font width, scale and alignment
 * first and then the text, because the text setter reads them to lay out the images. Every text
 * assignment rebuilds all children.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class UILabelBMF : UIContainer
{
    float m_fontScale ;

    string m_font;
    float m_fontWidth ;
    string m_alignment;

    string m_text;

    Rect m_lastPosition;

    public UILabelBMF() : base( true )
    {
        m_fontScale = 1;
        // Defaults to left alignment, which starts the row at x 0.
        m_alignment = "left";
    }

    public override void update()
    {
        base.update();
    }

    public override void fromJSON(Hashtable p_obj, bool p_isChild)
    {
        base.fromJSON(p_obj, p_isChild);
        if (!RuntimeServices.EqualityOperator(p_obj["font"], null)) m_font = p_obj["font"].ToString();
        if (!RuntimeServices.EqualityOperator(p_obj["alignment"], null)) m_alignment = p_obj["alignment"].ToString();
        if (!RuntimeServices.EqualityOperator(p_obj["fontWidth"], null)) m_fontWidth = float.Parse(p_obj["fontWidth"].ToString());
        if (!RuntimeServices.EqualityOperator(p_obj["fontScale"], null)) m_fontScale = float.Parse(p_obj["fontScale"].ToString());
        // Text is set last so its layout uses the alignment, width and scale read just above.
        if (!RuntimeServices.EqualityOperator(p_obj["text"], null)) text = p_obj["text"].ToString();
        
    }

    public virtual string text
    {
        get { return m_text; }
        set
        {
            m_text = value;
            // Old character images are cleared first, so each assignment replaces the row instead
            // of appending to it.
            m_children.Clear();
            if (m_text != null && m_text != string.Empty)
            {
                int x = 0;
                int y = 0;
                string alignment = m_alignment.ToLower();
                // The offset uses the unscaled font width; for example, width 100, fontWidth 10
                // and "123" give x 35 for center and 70 for right.
                if (alignment == "center") x = (int)((width - m_fontWidth * m_text.Length) / 2);
                else if (alignment == "right") x = (int)(width - m_fontWidth * m_text.Length);
                else { };//ignore for left

                for (int i = 0; i < m_text.Length; i++)
                {
                    string sn = m_text.Substring(i, 1);
                    UIImage img = new UIImage();
                    img.preservePos = true;
                    img.x = x;
                    img.y = y;
                    // Each glyph is 0.76 times the label height wide and as tall as the label.
                    img.width = height * 0.76f;
                    img.height = height;
                    img.image = "Card/Number/No" + sn;
                    img.scale = m_fontScale;
                    addElement(img);
                    // Advance is fontWidth times fontScale, truncated to an int.
                    x = (int)(x + m_fontWidth * m_fontScale);
                }
                refreshPosition();
            }
        }
    }

    public virtual object fontScale
    {
        get { return m_fontScale; }
        // Changing fontScale does not rebuild existing images; it takes effect on the next text
        // assignment.
        set { m_fontScale = RuntimeServices.UnboxSingle(value); }
    }

    public virtual float fontWidth
    {
        get { return m_fontWidth; }
        set { m_fontWidth = value; }
    }

}
