/*
 * Plays a frame-based sprite animation inside a UI window using immediate-mode GUI. An animation
 * description is loaded by name from a JSON text resource under ASSET_PATH, through fromJSON or
 * the animation setter, and wrapped in a SpriteAnimation. update turns the time elapsed since
 * m_startTime into a fractional frame position at m_fps. render floors that position to a frame
 * index, picks the frame's texture and computes where and how large to draw it, then draws it
 * clipped to a GUI group. The offset, loop and gotoAndStop members read m_animation, so an
 * animation must be loaded before they are used.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UISprite : UIWindow
{
	#region Fields
		private double m_startTime;
		private int m_frame;
		private bool m_animating;
		private bool m_rendering;
		private double m_time;
		private int m_fps;
		private SpriteAnimation m_animation;
		private GUIStyle m_style;
		private Rect m_destination;
		private Rect m_source;
		private Rect m_appliedSource;
		private Rect m_appliedDestination;
		
		[NonSerialized]
		private static string ASSET_PATH = "Animations/";
		[NonSerialized]
		private static double FRAME_RATE = 24;
		
		private ICallable m_onFinish;
		
		private Vector2 m_scaleVector;
		private Vector2 m_locationVector;
	#endregion
	
	public UISprite()
	{
		m_style = new GUIStyle();
		m_destination = new Rect();
		m_source = new Rect();
		m_appliedSource = new Rect();
		m_appliedDestination = new Rect();
		m_scaleVector = Vector2.one;
		m_locationVector = new Vector2();
	}
	
	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		
		int fps;
		string name = p_obj["animation"] as string;
		// A missing, null or zero "fps" entry leaves fps at 0, so the rate falls back to
		// FRAME_RATE (24).
		fps = RuntimeServices.ToBool(p_obj["fps"]) ? RuntimeServices.UnboxInt32(p_obj["fps"]) : 0;
		if(fps > 0)
		{
			m_fps = fps;
		}
		else
		{
			m_fps = (int)(FRAME_RATE);
		}
		
		init(name);
		m_animating = true;
		m_rendering = true;
		m_startTime = Time.time;
	}
	
	private void init(string p_name)
	{
		if(m_animation == null)
		{
			// Loading happens only when no animation is held; the animation is the first element
			// of the first array in the decoded JSON.
			TextAsset text = (TextAsset)Resources.Load(ASSET_PATH + p_name);
			ArrayList resultData = MiniJSON.MiniJSON.jsonDecode(text.text as string) as ArrayList;
			ArrayList data = resultData[0] as ArrayList;
			
			m_animation = new SpriteAnimation(data[0] as Hashtable);
		}
	}
	
	public virtual object animation {
		set {
			// Cleared so that init reloads instead of keeping the previous animation.
			m_animation = null;
			init(value as string);
			m_fps = (int)FRAME_RATE;
			m_animating = true;
			m_rendering = true;
			m_startTime = Time.time;
		}
	}
	
	public override void update()
	{
		base.update();
		
		// m_time is measured in frames, not seconds: 1.5 s after start at 24 fps gives 36.0, which
		// updateFrame floors to frame 36.
		m_time = (Time.time - m_startTime) * m_fps;
	}
	
	public virtual object offset {
		set {
			float m_offset = System.Convert.ToSingle(value);
			// Moving the start time back makes playback appear further along; the shift in seconds
			// is value times fps times frame count.
			m_startTime -= m_offset * m_fps * m_animation.frames.length;
		}
	}
	
	public virtual void play()
	{
		m_startTime = Time.time;
		m_time = 0;
		m_animating = true;
		m_animation.loop = true;
	}
	
	public virtual void gotoAndStop(int p_frame)
	{
		// The modulo wraps indices past the end, e.g. 12 on a 10-frame animation shows frame 2.
		m_frame = p_frame % m_animation.frames.length;
		m_animating = false;
	}
	
	public virtual void gotoAndStop(double p_percentage)
	{
		// The fraction is truncated to an index, e.g. 0.5 of 10 frames gives frame 5.
		m_frame = (int)(m_animation.frames.length * p_percentage);
		m_animating = false;
		m_rendering = true;
	}
	
	public virtual void stop()
	{
		m_animating = false;
	}
	
	public override bool visible {
		set {
			m_rendering = value;
		}
	}
	
	public virtual object loop {
		set {
			m_animation.loop = System.Convert.ToBoolean(value);
		}
	}
	
	public virtual bool animating
	{
		get { return m_animating; }
	}
	
	public override void render()
	{
		if(!visible)
			return;
		
		base.render();
		
		if(m_animation != null && m_rendering)
		{
			// While stopped, m_frame keeps whatever gotoAndStop or the last animated frame set.
			if(m_animating)
				updateFrame();
			
			updateStyle();
			if(m_style.normal.background != null)
			{	
				// Order matters: the applied destination reads m_destination and m_source.width,
				// and the applied source reads m_destination and the texture chosen by
				// updateStyle.
				updateDestinationRect();
				updateSourceRect();
				
				updateAppliedDestinationRect();
				updateAppliedSourceRect();
				
				renderSprite();
			}
		}
	}
	
	private void updateFrame()
	{
		// Looping wraps the frame; otherwise it clamps to the last frame, calls onFinish and stops
		// animating, so render no longer calls this method and onFinish runs once per playback.
		int frame = (int)Mathf.Floor((float)m_time);
		if(m_animation.loop)
			frame %= m_animation.frames.length;
		else if(frame >= m_animation.frames.length)
		{
			frame = m_animation.frames.length - 1;
			if(null != m_onFinish)
			{
				m_onFinish.Call(new object[0]);
			}
			m_animating = false;
		}
		
		m_frame = frame;
	}
	
	private void updateStyle()
	{
		// frames holds keys into images, and an image's fileId is a one-based index into textures.
		int key = RuntimeServices.UnboxInt32(m_animation.frames[m_frame]);
		SpriteImage image = (SpriteImage)m_animation.images[key];
		Texture2D texture = (Texture2D)m_animation.textures[image.fileId - 1];
		m_style.normal.background = texture;
	}
	
	private void updateDestinationRect()
	{
		m_destination.x = m_rect.x;
		m_destination.y = m_rect.y;
		m_destination.width = m_rect.width;
		m_destination.height = m_rect.height;
	}
	
	private void updateSourceRect()
	{
		int key = RuntimeServices.UnboxInt32(m_animation.frames[m_frame]);
		SpriteImage image = (SpriteImage)m_animation.images[key];
		m_source.x = (float)image.offsetX;
		m_source.y = (float)image.offsetY;
		m_source.width = (float)image.width;
		m_source.height = (float)image.height;
	}
	
	private void updateAppliedSourceRect()
	{
		Texture2D texture = m_style.normal.background;
		
		// Scale is rect size over the animation's own size, e.g. rect width 200 over animation
		// width 100 gives 2.
		double scaleX = (m_destination.width / m_animation.width);
		double scaleY = (m_destination.height / m_animation.height);
		
		// The whole texture is scaled and shifted by the frame's negative offset, so the group in
		// renderSprite clips it to this frame.
		m_appliedSource.x = (float)(-m_source.x * scaleX);
		m_appliedSource.y = (float)(-m_source.y * scaleY);
		m_appliedSource.width = (float)(texture.width * scaleX);
		m_appliedSource.height = (float)(texture.height * scaleY);
	}
	
	private void updateAppliedDestinationRect()
	{
		double scaleX;
		double scaleY;
		
		int key = RuntimeServices.UnboxInt32(m_animation.frames[m_frame]);
		SpriteImage image = (SpriteImage)m_animation.images[key];
		double tempX = -(image.anchorX) - m_animation.x;
		double tempY = -(image.anchorY) - m_animation.y;
		
		scaleX = (m_destination.width / m_animation.width);
		scaleY = (m_destination.height / m_animation.height);
		
		// Example: rect x 50, anchorX 10, animation x 0, scale 2 gives 50 + (-10 × 2) = 30.
		m_appliedDestination.x = (float)(m_destination.x + tempX * scaleX);
		m_appliedDestination.y = (float)(m_destination.y + tempY * scaleY);
		m_appliedDestination.width = (float)(m_source.width * scaleX);
		m_appliedDestination.height = (float)(m_source.height * scaleY);
	}
	
	#region render
		public virtual void renderSprite()
		{
			// GUI.matrix is saved because ScaleAroundPivot changes it; scaling pivots on the
			// frame's drawn top-left corner.
			Matrix4x4 matrix = GUI.matrix;
			
			m_locationVector.x = m_appliedDestination.x;
			m_locationVector.y = m_appliedDestination.y;
			GUIUtility.ScaleAroundPivot(m_scaleVector, m_locationVector);
			
			Color c = GUI.color;
			c.a = alpha;
			GUI.color = c;
			
			GUI.BeginGroup(m_appliedDestination);
				GUI.Box(m_appliedSource, string.Empty, m_style);
			GUI.EndGroup();
			// The color is reset to white, not to the value read before alpha was applied.
			GUI.color = Color.white;
			
			GUI.matrix = matrix;
		}
	#endregion
	
	public override float scale {
		set {
			base.scale = value;
			// The vector takes the scale read back after the base setter has run.
			m_scaleVector.x = scale;
			m_scaleVector.y = scale;
		}
	}
	
	public virtual ICallable onFinish {
		get { return m_onFinish; }
		set { m_onFinish = value; }
	}
}
