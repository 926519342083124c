// Stand-in for Unity's UnityEngine assembly (no Unity here): the player loop that Unity runs and the
// game's scripts rely on (Awake, Start, coroutines, Update, LateUpdate, OnGUI with its events, Time),
// as EngineLoop, the class the start program calls once per frame; and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	// One thing the last Repaint drew: kind ("label", "button", "image", "box", "toggle", "textfield"),
	// its text, its texture's name, and its place on the screen (top-left origin) after GUI.matrix and groups.
	public sealed class DrawnItem
	{
		public string Kind;
		public string Text;
		public string Texture;
		public Rect Rect;
		public bool Enabled = true;

		public override string ToString()
		{
			string what = Text != null ? " \"" + Text + "\"" : string.Empty;
			if (Texture != null) what += " [" + Texture + "]";
			return string.Format("{0}{1} at ({2:0},{3:0} {4:0}x{5:0}){6}", Kind, what, Rect.x, Rect.y, Rect.width, Rect.height, Enabled ? string.Empty : " disabled");
		}
	}

	public static class EngineLoop
	{
		enum InputKind { Down, Move, Up, KeyDown, KeyUp }

		struct InputEvent
		{
			public InputKind Kind;
			public float X;
			public float Y;
			public KeyCode Key;
		}

		sealed class QueuedMessage
		{
			public GameObject Target;
			public string TargetName;
			public string Method;
			public object Value;
			public SendMessageOptions Options;
		}

		sealed class Pending
		{
			public Object Obj;
			public float Due;
		}

		sealed class Messages
		{
			public MethodInfo Start, Update, LateUpdate, OnGUI;
		}

		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> s_sceneObjects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Pending> s_pendingDestroy = new List<Pending>();
		static readonly Queue<QueuedMessage> s_messages = new Queue<QueuedMessage>();
		static readonly List<InputEvent> s_input = new List<InputEvent>();
		static readonly Dictionary<Type, Messages> s_messageCache = new Dictionary<Type, Messages>();
		static readonly object s_lock = new object();
		static readonly object s_ready = new object();

		static int s_mainThreadId = Thread.CurrentThread.ManagedThreadId;
		static bool s_inFrame;
		static List<DrawnItem> s_drawn = new List<DrawnItem>();

		// Game time, advanced by RunFrame.
		internal static float s_time;
		internal static float s_deltaTime;
		internal static float s_realtime;
		internal static int s_frameCount;
		internal static float s_timeScale = 1f;

		// The mouse (the player's finger), as the frame's input saw it.
		internal static Vector2 s_mouseGui;
		internal static bool s_mouseHeld;
		static bool s_heldAtFrameStart;
		static Vector2 s_mouseGuiAtFrameStart;
		internal static bool s_mouseDownThisFrame;
		internal static bool s_mouseUpThisFrame;
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_keysDownThisFrame = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_keysUpThisFrame = new HashSet<KeyCode>();

		// What the last Repaint drew, in drawing order.
		public static IReadOnlyList<DrawnItem> Drawn { get { return s_drawn; } }

		// The on-screen keyboard the game opened last (TouchScreenKeyboard.Open), whose text and done the start sets.
		public static TouchScreenKeyboard Keyboard { get { return TouchScreenKeyboard.s_last; } }

		// Set by Application.Quit.
		public static bool QuitRequested { get; set; }

		internal static bool IsMainThread { get { return Thread.CurrentThread.ManagedThreadId == s_mainThreadId; } }

		// The player's input, in GUI coordinates (top-left origin); each is seen by the next frame.
		public static void MouseDown(float x, float y) { Enqueue(InputKind.Down, x, y, KeyCode.None); }
		public static void MouseMove(float x, float y) { Enqueue(InputKind.Move, x, y, KeyCode.None); }
		public static void MouseDrag(float x, float y) { Enqueue(InputKind.Move, x, y, KeyCode.None); }
		public static void MouseUp(float x, float y) { Enqueue(InputKind.Up, x, y, KeyCode.None); }
		public static void KeyDown(KeyCode key) { Enqueue(InputKind.KeyDown, 0f, 0f, key); }
		public static void KeyUp(KeyCode key) { Enqueue(InputKind.KeyUp, 0f, 0f, key); }

		static void Enqueue(InputKind kind, float x, float y, KeyCode key)
		{
			lock (s_lock) s_input.Add(new InputEvent { Kind = kind, X = x, Y = y, Key = key });
		}

		// Sends a message to the GameObject of that name on the next frame, from any thread
		// (what the Android side's UnitySendMessage does).
		public static void SendMessage(string gameObjectName, string methodName, object value)
		{
			lock (s_lock) s_messages.Enqueue(new QueuedMessage { TargetName = gameObjectName, Method = methodName, Value = value, Options = SendMessageOptions.RequireReceiver });
		}

		internal static void QueueMessage(GameObject target, string methodName, object value, SendMessageOptions options)
		{
			lock (s_lock) s_messages.Enqueue(new QueuedMessage { Target = target, Method = methodName, Value = value, Options = options });
		}

		// Clears every object, behaviour, coroutine, queued input and message, and the clock.
		public static void Reset()
		{
			lock (s_lock)
			{
				s_input.Clear();
				s_messages.Clear();
			}
			s_behaviours.Clear();
			s_sceneObjects.Clear();
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			s_drawn = new List<DrawnItem>();
			Object.ResetAll();
			s_time = 0f;
			s_deltaTime = 0f;
			s_realtime = 0f;
			s_frameCount = 0;
			s_timeScale = 1f;
			s_mouseGui = Vector2.zero;
			s_mouseHeld = s_mouseDownThisFrame = s_mouseUpThisFrame = false;
			s_keysDown.Clear();
			s_keysDownThisFrame.Clear();
			s_keysUpThisFrame.Clear();
			s_inFrame = false;
			s_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			QuitRequested = false;
			Application.ResetState();
			GUI.ResetState();
			Input.ResetState();
			Resources.ResetState();
			Random.Reset();
			TouchScreenKeyboard.s_last = null;
			AndroidJavaObject.ClearCalls();
		}

		// Runs one frame: time, input, Start, queued messages, coroutines, Update, LateUpdate,
		// then OnGUI for Layout, for each input event, and for Repaint.
		public static void RunFrame()
		{
			s_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			s_inFrame = true;
			try
			{
				// Each frame advances the clock by a fixed step rather than the time that really
				// passed, unlike Unity, which measures the frame. With no targetFrameRate the step
				// is 1/30 s, so deltaTime is 0.0333 at timeScale 1 and 0.0167 at timeScale 0.5.
				int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
				float step = 1f / fps;
				s_frameCount++;
				// realtimeSinceStartup adds the same fixed step each frame and never reads the
				// wall clock, unlike Unity, where it is the real time since startup and is not
				// affected by timeScale or by frame pacing.
				s_realtime += step;
				s_deltaTime = step * s_timeScale;
				s_time += s_deltaTime;

				List<InputEvent> input = TakeInput();

				ProcessDestroys();

				// Start, once, before the first Update.
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
				{
					if (mb.m_started || !Alive(mb) || !mb.m_awoken || !mb.isActiveAndEnabled) continue;
					mb.m_started = true;
					MethodInfo start = MessagesOf(mb.GetType()).Start;
					if (start == null) continue;
					object result = Invoke(mb, start);
					if (result is IEnumerator e) StartCoroutine(mb, e);
				}
				ProcessDestroys();

				DrainMessages();
				ProcessDestroys();

				// Coroutines resume before Update here, unlike Unity, which resumes yield null and
				// WaitForSeconds after every Update has run. A coroutine and an Update that touch
				// the same state therefore run in the reverse order from Unity.
				RunCoroutines();
				ProcessDestroys();

				CallAll(m => m.Update);
				ProcessDestroys();

				CallAll(m => m.LateUpdate);
				ProcessDestroys();

				RunGui(input);
				ProcessDestroys();
			}
			finally
			{
				s_inFrame = false;
			}
		}

		static List<InputEvent> TakeInput()
		{
			List<InputEvent> input;
			lock (s_lock)
			{
				input = new List<InputEvent>(s_input);
				s_input.Clear();
			}
			s_heldAtFrameStart = s_mouseHeld;
			s_mouseGuiAtFrameStart = s_mouseGui;
			s_mouseDownThisFrame = false;
			s_mouseUpThisFrame = false;
			s_keysDownThisFrame.Clear();
			s_keysUpThisFrame.Clear();
			foreach (InputEvent ev in input)
			{
				switch (ev.Kind)
				{
					case InputKind.Down:
						s_mouseGui = new Vector2(ev.X, ev.Y);
						s_mouseHeld = true;
						s_mouseDownThisFrame = true;
						break;
					case InputKind.Move:
						s_mouseGui = new Vector2(ev.X, ev.Y);
						break;
					case InputKind.Up:
						s_mouseGui = new Vector2(ev.X, ev.Y);
						s_mouseHeld = false;
						s_mouseUpThisFrame = true;
						break;
					case InputKind.KeyDown:
						s_keysDown.Add(ev.Key);
						s_keysDownThisFrame.Add(ev.Key);
						break;
					case InputKind.KeyUp:
						s_keysDown.Remove(ev.Key);
						s_keysUpThisFrame.Add(ev.Key);
						break;
				}
			}
			return input;
		}

		static void DrainMessages()
		{
			while (true)
			{
				QueuedMessage msg;
				lock (s_lock)
				{
					if (s_messages.Count == 0) return;
					msg = s_messages.Dequeue();
				}
				GameObject target = msg.Target ?? GameObject.Find(msg.TargetName);
				if (target == null)
				{
					Debug.LogWarning("SendMessage: no GameObject named " + (msg.TargetName ?? "(destroyed)") + " for " + msg.Method);
					continue;
				}
				target.DeliverMessage(msg.Method, msg.Value, msg.Options);
			}
		}

		static void CallAll(Func<Messages, MethodInfo> which)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_started || !Alive(mb) || !mb.isActiveAndEnabled) continue;
				MethodInfo m = which(MessagesOf(mb.GetType()));
				if (m != null) Invoke(mb, m);
			}
		}

		static void RunGui(List<InputEvent> input)
		{
			List<MonoBehaviour> withGui = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in s_behaviours)
				if (MessagesOf(mb.GetType()).OnGUI != null) withGui.Add(mb);

			// Only one Layout event is sent each frame, before all the input events, unlike Unity,
			// which sends a Layout before each input event and before Repaint. GUILayout code that
			// changes its controls between events may behave differently here.
			GuiPass(withGui, new Event(EventType.Layout, s_mouseGui));
			Vector2 last = s_mouseGuiAtFrameStart;
			bool held = s_heldAtFrameStart;
			foreach (InputEvent ev in input)
			{
				if (ev.Kind == InputKind.Down) held = true;
				else if (ev.Kind == InputKind.Up) held = false;
				Vector2 pos = new Vector2(ev.X, ev.Y);
				Event e;
				switch (ev.Kind)
				{
					case InputKind.Down: e = new Event(EventType.MouseDown, pos); break;
					case InputKind.Up: e = new Event(EventType.MouseUp, pos); break;
					case InputKind.Move: e = new Event(held ? EventType.MouseDrag : EventType.MouseMove, pos); break;
					case InputKind.KeyDown: e = new Event(EventType.KeyDown, last); e.keyCode = ev.Key; break;
					default: e = new Event(EventType.KeyUp, last); e.keyCode = ev.Key; break;
				}
				if (e.isMouse)
				{
					e.delta = pos - last;
					last = pos;
				}
				GuiPass(withGui, e);
			}

			List<DrawnItem> drawn = new List<DrawnItem>();
			GUI.s_drawList = drawn;
			try { GuiPass(withGui, new Event(EventType.Repaint, s_mouseGui)); }
			finally { GUI.s_drawList = null; }
			s_drawn = drawn;
			Event.current = null;
		}

		static void GuiPass(List<MonoBehaviour> withGui, Event e)
		{
			foreach (MonoBehaviour mb in withGui)
			{
				if (!mb.m_started || !Alive(mb) || !mb.isActiveAndEnabled) continue;
				Event.current = e;
				GUI.BeginOnGUI();
				try { Invoke(mb, MessagesOf(mb.GetType()).OnGUI); }
				finally { GUI.EndOnGUI(); }
			}
		}

		static bool Alive(MonoBehaviour mb) { return !mb.m_destroyed && mb.gameObject != null && !mb.gameObject.m_destroyed; }

		static object Invoke(object target, MethodInfo m)
		{
			try { return m.Invoke(target, null); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static Messages MessagesOf(Type t)
		{
			lock (s_messageCache)
			{
				if (!s_messageCache.TryGetValue(t, out Messages m))
				{
					m = new Messages
					{
						Start = Object.FindMethod(t, "Start", 0),
						Update = Object.FindMethod(t, "Update", 0),
						LateUpdate = Object.FindMethod(t, "LateUpdate", 0),
						OnGUI = Object.FindMethod(t, "OnGUI", 0),
					};
					s_messageCache[t] = m;
				}
				return m;
			}
		}

		// Calls a parameterless message method (Awake, OnEnable…) if the object's class has one.
		internal static void CallMessage(object target, string name)
		{
			MethodInfo m = Object.FindMethod(target.GetType(), name, 0);
			if (m != null && m.GetParameters().Length == 0) Invoke(target, m);
		}

		// A new behaviour: Awake and OnEnable at once if its GameObject is active, then Start on the next frame.
		internal static void Register(MonoBehaviour mb)
		{
			if (!s_behaviours.Contains(mb)) s_behaviours.Add(mb);
			if (mb.gameObject != null && mb.gameObject.activeInHierarchy) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_awoken) return;
			mb.m_awoken = true;
			CallMessage(mb, "Awake");
			if (mb.enabled && !mb.m_destroyed) CallMessage(mb, "OnEnable");
		}

		// A GameObject made active: wake the behaviours in it and its children that never woke.
		internal static void WakeUp(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour)))
				Awaken((MonoBehaviour)c);
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (!mb.m_awoken || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
			CallMessage(mb, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void Unregister(MonoBehaviour mb)
		{
			if (mb.m_awoken)
			{
				if (mb.enabled) CallMessage(mb, "OnDisable");
				CallMessage(mb, "OnDestroy");
			}
			s_behaviours.Remove(mb);
			StopCoroutines(mb);
		}

		internal static void AddGameObject(GameObject go) { s_sceneObjects.Add(go); }
		internal static void RemoveGameObject(GameObject go) { s_sceneObjects.Remove(go); }

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_sceneObjects)
				if (!go.m_destroyed && !go.m_isAsset) list.Add(go);
			return list;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (!s_inFrame && delay <= 0f)
			{
				obj.DestroyNow();
				return;
			}
			s_pendingDestroy.Add(new Pending { Obj = obj, Due = s_time + delay });
		}

		static void ProcessDestroys()
		{
			if (s_pendingDestroy.Count == 0) return;
			foreach (Pending p in s_pendingDestroy.ToArray())
			{
				if (p.Due > s_time) continue;
				s_pendingDestroy.Remove(p);
				p.Obj.DestroyNow();
			}
		}

		// Coroutines: the first part runs at once, as in Unity; the rest in each frame's coroutine step.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			co.m_waitFor = s_ready;
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) { s_coroutines.Remove(co); continue; }
				MonoBehaviour owner = co.m_owner;
				if (owner.m_destroyed || owner.gameObject == null || owner.gameObject.m_destroyed || !owner.gameObject.activeInHierarchy)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
					continue;
				}
				Step(co);
				if (co.m_done) s_coroutines.Remove(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.m_waitFor;
			if (w == s_ready) return true;
			if (w is WaitForSeconds) return s_time >= co.m_waitUntil;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine other) return other.m_done;
			// Any other yielded value resumes on the next frame, including WaitForEndOfFrame.
			// Unity instead resumes WaitForEndOfFrame near the end of the same frame, after
			// rendering.
			return s_frameCount > co.m_waitFrame;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0)
				{
					co.m_done = true;
					return;
				}
				if (!Ready(co)) return;
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_done = true;
					return;
				}
				if (!moved)
				{
					co.m_stack.Pop();
					co.m_waitFor = s_ready;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					co.m_waitFor = s_ready;
					continue;
				}
				co.m_waitFor = current;
				if (current is WaitForSeconds ws) co.m_waitUntil = s_time + ws.m_seconds;
				co.m_waitFrame = s_frameCount;
				if (current is Coroutine || current is WWW || current is AsyncOperation)
				{
					if (Ready(co)) continue;
				}
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get { return EngineLoop.s_time; } }
		public static float deltaTime { get { return EngineLoop.s_deltaTime; } }
		public static float realtimeSinceStartup { get { return EngineLoop.s_realtime; } }
		public static int frameCount { get { return EngineLoop.s_frameCount; } }

		public static float timeScale
		{
			get { return EngineLoop.s_timeScale; }
			set { EngineLoop.s_timeScale = value < 0f ? 0f : value; }
		}
	}
}
