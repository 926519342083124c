/*
 * An image drawn through a material built from a custom shader, positioned by its own draw rect,
 * which is computed from the JSON start position and the screen factors. It can also report
 * horizontal swipes. update tracks a press, drag and release on the draw rect, and static fields
 * hold the press so only one instance tracks a gesture at a time. A release after a horizontal
 * drag of more than 20 pixels calls the swipe callback with 1 or -1. dispose destroys the material
 * made in fromJSON.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UIShaderImage : UIImage
{
	protected Shader m_shader;
	protected Material m_material;
	protected Rect m_drawRect;
	protected Rect m_sourceRect;
	/// <summary>
	/// Static, so the gesture state is shared by every instance; s_lastLayer is the instance that
	/// took the press.
	/// </summary>
	private static Vector2 s_startPosition;
	private static Vector2 s_lastPosition;
	private static UIShaderImage s_lastLayer;

	protected double m_startX = 0;
	protected double m_startY = 0;
	
	private Boo.Lang.ICallable m_swipeCallback;
	
	private bool m_drag;
	private bool fx;

	public UIShaderImage ()
	{
		if (fx)
			return;
		fx = true;
	}

	public UIShaderImage (System.String p_path) : base(p_path)
	{
		if (fx) return;
		fx = true;
	}
	
	public override void render()
	{
		if (visible)
			if (m_image != null)
				if (Event.current.type.Equals(EventType.Repaint))
					Graphics.DrawTexture(m_drawRect, m_image, m_sourceRect, 0, 0, 0, 0, m_material);
	}
	
	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON (p_obj, p_isChild);
		
		Shader shader = Shader.Find("Custom/JerseyVertexShader");
		m_shader = shader;
		
		m_material = new Material(m_shader);
		
		// x and y are read raw from the JSON and feed resetSourceRect.
		m_startX = System.Convert.ToDouble(p_obj["x"]);
		m_startY = System.Convert.ToDouble(p_obj["y"]);
		
		resetSourceRect();
	}
	
	public override void setTexture (Texture2D value, System.Boolean p_isResource)
	{
		base.setTexture(value, p_isResource);
		
		resetSourceRect();
	}
	
	public virtual void resetSourceRect()
	{
		// Dereferences m_image, so a texture must be set before this runs.
		System.Double ratioX = ((Texture)m_image).width;
		System.Double ratioY = ((Texture)m_image).height;
		
		System.Double width = 1f;
		System.Double height = 1f;
		
		System.Double fixedWidth = UIElement.s_fixedWidth;
		
		System.Double sxf = UIElement.s_screenXFactor;
		System.Double factoredWidth = UIElement.s_fixedX/sxf;
		
		// The source rect is in normalised texture coordinates, so 0, 0, 1, 1 uses the whole
		// texture.
		m_sourceRect = new Rect(0, 0, (float)width, (float)height);
		// Width and height are both scaled by s_screenXFactor, which keeps the aspect ratio. x
		// adds half the width times the gap between the real and screen X factors, plus s_fixedX,
		// and y is scaled by YFactor. Example: startX 100, real factor 1.2, screen factor 1, width
		// 50 and s_fixedX 0 give x = 120 + 25 * 0.2 = 125.
		m_drawRect = new Rect((float)(m_startX*(UIElement.s_realScreenXFactor)+this.width*0.5f*(((UIElement.s_realScreenXFactor))-sxf)+UIElement.s_fixedX), 
		                      (float)(m_startY*UIElement.YFactor), 
		                      (float)(this.width*sxf), 
		                      (float)(this.height*sxf));
	}
	
	public virtual void setColor(System.String p_propertyName, Color p_color)
	{
		m_material.SetColor(p_propertyName, p_color);
	}

	public override void dispose(System.Boolean p_deep)
	{
		base.dispose(p_deep);
		// A material made with new Material is not freed with the element, so it is destroyed
		// here.
		UnityEngine.Object.Destroy(m_material);
	}
	
	public override void update()
	{
		Event e = Event.current;
		Vector2 mousePoint = e.mousePosition;
		
		Vector2 selectedPoint = mousePoint;
		
		if (e.button == 0 && e.isMouse && m_drawRect.Contains(mousePoint))
		{
			// A press is taken only when no instance already holds one.
			if (e.type == EventType.MouseDown && s_lastLayer == null)
			{
				s_lastLayer = this;
				s_lastPosition = mousePoint;
				s_startPosition = mousePoint;
				
			}
			else if (e.type == EventType.MouseUp && this.Equals(s_lastLayer))
			{
				s_lastLayer = null;
				
				// Displacement from the press point to the last drag point; the release position
				// itself is not used. Example: a press at x 100 and a last drag at x 130 give 30,
				// which passes the 20 pixel limit and calls back with 1.
				selectedPoint = s_lastPosition - s_startPosition;
				if (m_drag && m_swipeCallback != null && !(Mathf.Abs(selectedPoint.x) <= 20))
				{
					m_swipeCallback.Call(new System.Object[]{( (selectedPoint.x>0? 1: -1) )});
				}
				else
				{
					m_drag = false;
				}
			}
			
			// Only the owning instance records drag positions, and only while the pointer is
			// inside its draw rect.
			if (e.type == EventType.MouseDrag && s_lastLayer == this)
			{
				m_drag = true;
				s_lastPosition = mousePoint;
			}
		}
		else if (e.button == 0 && e.type == EventType.MouseUp && this.Equals(s_lastLayer))
		{
			s_lastLayer = null;
			m_drag = false;
		}
	}

	public virtual void addSwipeCallback(Boo.Lang.ICallable p_swipeCallback)
	{
		m_swipeCallback = p_swipeCallback;
	}

	public virtual double startX {
        get
		{
			return m_startX;
		}
        set
		{
			m_startX = value;
		}
	}

	public virtual double startY {
        get
		{
			return m_startY;
		}
        set
		{
			m_startY = value;
		}
	}
}
