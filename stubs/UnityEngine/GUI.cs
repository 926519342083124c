// Stand-in for Unity's UnityEngine assembly (no Unity here): its immediate-mode GUI
// GUI, GUILayout, GUIStyle, GUIStyleState, GUIContent, RectOffset, GUIUtility, Event and their enums,
// written from what the game's scripts call. Nothing is drawn: each Repaint keeps a list of what would
// have been drawn, with its place on the screen (EngineLoop.Drawn); buttons answer the player's taps.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12,
		// The old names.
		mouseDown = 0,
		mouseUp = 1,
		mouseDrag = 3,
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3,
	}



	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1,
		ScaleToFit = 2,
	}

	public class Event
	{
		public static Event current { get; set; }

		EventType m_type;
		// Where the event happened, in GUI coordinates of the screen (top-left origin).
		Vector2 m_screenPosition;

		public Event() { m_type = EventType.Ignore; }

		internal Event(EventType type, Vector2 screenPosition)
		{
			m_type = type;
			m_screenPosition = screenPosition;
		}

		public EventType type { get { return m_type; } set { m_type = value; } }

		// In the space of the current GUI.matrix and group, as GUI code sees it.
		public Vector2 mousePosition
		{
			get { return GUI.ScreenToLocal(m_screenPosition); }
			set { m_screenPosition = GUI.LocalToScreen(value); }
		}

		public Vector2 delta { get; set; }
		public int button { get; set; }
		public KeyCode keyCode { get; set; }

		public bool isMouse
		{
			get { return m_type == EventType.MouseDown || m_type == EventType.MouseUp || m_type == EventType.MouseMove || m_type == EventType.MouseDrag; }
		}


		public void Use() { m_type = EventType.Used; }

		public override string ToString() { return "Event:" + m_type + " " + m_screenPosition; }
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left; this.right = right; this.top = top; this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }

		public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;

		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent(string.Empty); } }

		public GUIContent() { text = string.Empty; }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { text = string.Empty; this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

		public string text { get; set; }
		public Texture image { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
			onNormal = other.onNormal.Copy();
			onHover = other.onHover.Copy();
			onActive = other.onActive.Copy();
			border = other.border.Copy();
			padding = other.padding.Copy();
			overflow = other.overflow.Copy();
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
		}

		public static GUIStyle none { get { return new GUIStyle(); } }

		public string name { get; set; } = string.Empty;
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState onNormal { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public GUIStyleState onActive { get; set; } = new GUIStyleState();
		public RectOffset border { get; set; } = new RectOffset();
		public RectOffset padding { get; set; } = new RectOffset();
		public RectOffset overflow { get; set; } = new RectOffset();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; }

		const int DefaultFontSize = 14;
		static readonly Regex s_tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.Compiled);
		static readonly Regex s_words = new Regex("\\s*([\u2E80-\uFFFF]|[^\\s\u2E80-\uFFFF]+)", RegexOptions.Compiled);

		int EffectiveFontSize { get { return fontSize > 0 ? fontSize : (DefaultFontSize); } }

		/// <summary>
		/// The height is 1.2 times the font size, rounded up: with fontSize unset, 14 × 1.2 = 16.8
		/// gives 17 pixels. Unity takes it from the font's metrics.
		/// </summary>
		public float lineHeight { get { return (float)Math.Ceiling(EffectiveFontSize * 1.2f); } }

		string PlainText(GUIContent content)
		{
			string text = content != null ? content.text ?? string.Empty : string.Empty;
			return richText ? s_tags.Replace(text, string.Empty) : text;
		}

		// A plain estimate: wide (CJK) characters take the font size, others a bit more than half of it.
		float TextWidth(string line)
		{
			float size = EffectiveFontSize;
			float w = 0f;
			foreach (char ch in line)
				w += ch >= 0x2E80 ? size : size * 0.55f;
			if (fontStyle == FontStyle.Bold || fontStyle == FontStyle.BoldAndItalic) w *= 1.05f;
			return (float)Math.Ceiling(w);
		}

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = PlainText(content).Split('\n');
			float w = 0f;
			foreach (string l in lines) w = Math.Max(w, TextWidth(l));
			float h = lines.Length * lineHeight;
			if (content != null && content.image != null)
			{
				w += content.image.width;
				h = Math.Max(h, content.image.height);
			}
			w += padding.horizontal;
			h += padding.vertical;
			return new Vector2(w, h);
		}

		// As Unity wraps: at the spaces (and between wide characters), a word wider than the width on a line of its own;
		// a width of 0 (a label not yet sized) wraps nothing.
		public float CalcHeight(GUIContent content, float width)
		{
			float avail = width - padding.horizontal;
			int lines = 0;
			foreach (string l in PlainText(content).Split('\n'))
			{
				lines++;
				if (!wordWrap || avail <= 0f) continue;
				float x = 0f;
				foreach (Match word in s_words.Matches(l))
				{
					float w = TextWidth(word.Value);
					if (x > 0f && x + w > avail) { lines++; x = 0f; w = TextWidth(word.Value.TrimStart()); }
					x += w;
				}
			}
			return lines * lineHeight + padding.vertical;
		}

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}

	public static class GUI
	{
		sealed class Group
		{
			public Vector2 Offset;
			public Rect ScreenClip;
		}

		static Matrix4x4 s_matrix = Matrix4x4.identity;
		static readonly List<Group> s_groups = new List<Group>();
		internal static List<DrawnItem> s_drawList;
		internal static float s_layoutY;

		public static Matrix4x4 matrix { get { return s_matrix; } set { s_matrix = value; } }
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static bool changed { get; set; }

		internal static void ResetState()
		{
			BeginOnGUI();
			depth = 0;
			s_drawList = null;
			Event.current = null;
		}

		// Each script's OnGUI starts with a clean state, as in Unity.
		internal static void BeginOnGUI()
		{
			s_matrix = Matrix4x4.identity;
			s_groups.Clear();
			color = Color.white;
			backgroundColor = Color.white;
			contentColor = Color.white;
			enabled = true;
			changed = false;
			s_layoutY = 0f;
		}

		internal static void EndOnGUI()
		{
			s_groups.Clear();
		}

		static Vector2 Offset { get { return s_groups.Count > 0 ? s_groups[s_groups.Count - 1].Offset : Vector2.zero; } }

		// Current GUI space (matrix and groups) to the screen, and back.
		internal static Vector2 LocalToScreen(Vector2 p)
		{
			return s_matrix.MultiplyPoint3x4(p + Offset);
		}

		internal static Vector2 ScreenToLocal(Vector2 p)
		{
			Vector2 q = s_matrix.inverse.MultiplyPoint3x4(p);
			return q - Offset;
		}

		internal static Rect ToScreen(Rect r)
		{
			Vector2 a = LocalToScreen(new Vector2(r.xMin, r.yMin));
			Vector2 b = LocalToScreen(new Vector2(r.xMax, r.yMin));
			Vector2 c = LocalToScreen(new Vector2(r.xMin, r.yMax));
			Vector2 d = LocalToScreen(new Vector2(r.xMax, r.yMax));
			float xMin = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x));
			float xMax = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
			float yMin = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y));
			float yMax = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		}

		static bool Clip(Rect screen, out Rect clipped)
		{
			clipped = screen;
			if (s_groups.Count == 0) return true;
			Rect c = s_groups[s_groups.Count - 1].ScreenClip;
			float xMin = Math.Max(screen.xMin, c.xMin), yMin = Math.Max(screen.yMin, c.yMin);
			float xMax = Math.Min(screen.xMax, c.xMax), yMax = Math.Min(screen.yMax, c.yMax);
			if (xMax < xMin || yMax < yMin) return false;
			if (screen.width > 0f && screen.height > 0f && (xMax == xMin || yMax == yMin)) return false;
			clipped = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
			return true;
		}

		internal static void Record(string kind, Rect position, string text, Texture texture)
		{
			if (s_drawList == null || Event.current == null || Event.current.type != EventType.Repaint) return;
			if (!Clip(ToScreen(position), out Rect screen)) return;
			s_drawList.Add(new DrawnItem
			{
				Kind = kind,
				Text = string.IsNullOrEmpty(text) ? null : text,
				Texture = texture != null ? texture.name : null,
				Rect = screen,
				Enabled = enabled,
			});
		}

		static Texture StyleImage(GUIStyle style) { return style != null ? style.normal.background : null; }

		// Whether the current mouse event is on this rect (in the current GUI space) and inside the groups.
		static bool Hit(Rect position, Event e)
		{
			if (!position.Contains(e.mousePosition)) return false;
			if (s_groups.Count == 0) return true;
			Vector2 screen = LocalToScreen(e.mousePosition);
			return s_groups[s_groups.Count - 1].ScreenClip.Contains(screen);
		}

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), null); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, null); }
		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Record(content != null && content.image != null && string.IsNullOrEmpty(content.text) ? "image" : "label",
				position, content?.text, content?.image ?? StyleImage(style));
		}

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), null); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			Record("box", position, content?.text, content?.image ?? StyleImage(style));
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), null); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, null); }

		// True when this frame's mouse-up falls on the button; a mouse-down on it is taken (used), as Unity's.
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Record("button", position, content?.text, content?.image ?? StyleImage(style));
			Event e = Event.current;
			if (e == null || !enabled || !e.isMouse || e.button != 0) return false;
			if (e.type == EventType.MouseDown && Hit(position, e))
			{
				e.Use();
				return false;
			}
			// Any left mouse-up inside counts, even when the press began elsewhere; Unity's Button
			// needs the mouse-down on this same button first, held through GUIUtility.hotControl.
			if (e.type == EventType.MouseUp && Hit(position, e))
			{
				e.Use();
				changed = true;
				return true;
			}
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, new GUIContent(text), null); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, new GUIContent(text), style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Texture image = content?.image ?? (style != null ? (value ? style.onNormal.background : style.normal.background) : null);
			Record("toggle", position, content?.text, image);
			Event e = Event.current;
			if (e == null || !enabled || !e.isMouse || e.button != 0) return value;
			// As with Button, a mouse-up inside flips the value whether or not the press began on
			// this toggle.
			if (e.type == EventType.MouseDown && Hit(position, e)) e.Use();
			else if (e.type == EventType.MouseUp && Hit(position, e))
			{
				e.Use();
				changed = true;
				return !value;
			}
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			// scaleMode, alphaBlend and imageAspect are ignored and the whole position is
			// recorded, whereas Unity's ScaleToFit draws into a smaller part of it.
			if (image == null) return;
			Record("image", position, null, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTextureWithTexCoords(position, image, texCoords, true); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			if (image == null) return;
			Record("image", position, null, image);
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, null); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			if (style != null && (style.normal.background != null || !string.IsNullOrEmpty(content?.text)))
				Record("box", position, content?.text, style.normal.background);
			Rect screen = ToScreen(position);
			if (!Clip(screen, out Rect clip)) clip = new Rect(screen.x, screen.y, 0f, 0f);
			s_groups.Add(new Group { Offset = Offset + position.position, ScreenClip = clip });
		}

		public static void EndGroup()
		{
			if (s_groups.Count == 0)
			{
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
				return;
			}
			s_groups.RemoveAt(s_groups.Count - 1);
		}

		// A group whose content is moved by the scroll position; the position itself is given back as it was.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			// No scroll bars are drawn or dragged, and the two alwaysShow flags are ignored;
			// Unity's scroll view returns a new position when its bars or the wheel move it.
			BeginGroup(position);
			Group g = s_groups[s_groups.Count - 1];
			g.Offset = g.Offset - scrollPosition - viewRect.position;
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }
	}

	public static class GUILayout
	{
		// Labels laid one under another from the top-left corner.
		public static void Label(string text)
		{
			// This uses a fresh default style rather than the skin's label style as Unity does,
			// and has no layout groups: each label goes below the last, starting at y 0, at its
			// estimated text width.
			GUIStyle style = new GUIStyle();
			float h = style.lineHeight;
			GUI.Label(new Rect(0f, GUI.s_layoutY, style.CalcSize(new GUIContent(text)).x, h), text);
			GUI.s_layoutY += h;
		}
	}

	public static class GUIUtility
	{
		// Scales the GUI around a point of the current GUI space.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector2 p = GUI.LocalToScreen(pivotPoint);
			Vector3 pivot = new Vector3(p.x, p.y, 0f);
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Scale(new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		}

		// Rotates the GUI by angle degrees (clockwise on the screen) around a point of the current GUI space.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = GUI.LocalToScreen(pivotPoint);
			Vector3 pivot = new Vector3(p.x, p.y, 0f);
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		}

	}
}
