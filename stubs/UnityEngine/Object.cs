// Stand-in for Unity's UnityEngine assembly (no Unity here): its object model
// Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Transform,
// and the coroutine and yield types.
// Written from what the game's scripts call; the frame loop that drives it is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}


	public class Object
	{
		// Every object made, weakly held (for Resources.FindObjectsOfTypeAll and Reset).
		static readonly List<WeakReference<Object>> s_live = new List<WeakReference<Object>>();
		static int s_nextId;

		internal bool m_destroyed;
		readonly int m_id;
		string m_name;

		public Object()
		{
			lock (s_live)
			{
				m_id = ++s_nextId;
				s_live.Add(new WeakReference<Object>(this));
			}
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name ?? string.Empty; }
		internal virtual void SetName(string value) { m_name = value; }



		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			if (!(other is Object o)) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroy waits for the end of the current step of the frame, as Unity's does; outside a frame it is at once.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			// allowDestroyingAssets is ignored and m_isAsset is not checked, so a prefab loaded
			// from Resources is destroyed here. Unity refuses to destroy an asset unless that flag
			// is true.
			obj.DestroyNow();
		}

		internal void DestroyNow()
		{
			if (m_destroyed || !OnDestroying()) return;
			m_destroyed = true;
		}

		// What a kind of object does when it goes (GameObject takes its components and children with it);
		// false when it can't go.
		internal virtual bool OnDestroying() { return true; }

		/// <summary>
		/// Empty body in this stub. In Unity this call marks the target to survive the loading of a
		/// new scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return original.CloneObject();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject go ? go.transform : (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		internal virtual Object CloneObject()
		{
			Object clone = (Object)MemberwiseClone();
			clone.Reborn();
			clone.m_name = GetName() + "(Clone)";
			return clone;
		}

		// Gives a copy made by MemberwiseClone its own identity and entry in the list of live objects.
		internal void Reborn()
		{
			lock (s_live)
			{
				typeof(Object).GetField("m_id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, ++s_nextId);
				m_destroyed = false;
				s_live.Add(new WeakReference<Object>(this));
			}
		}

		internal static List<Object> LiveObjects()
		{
			List<Object> list = new List<Object>();
			lock (s_live)
			{
				s_live.RemoveAll(w => !w.TryGetTarget(out Object o) || o.m_destroyed);
				foreach (WeakReference<Object> w in s_live)
					if (w.TryGetTarget(out Object o)) list.Add(o);
			}
			return list;
		}

		internal static void ResetAll()
		{
			lock (s_live)
			{
				foreach (WeakReference<Object> w in s_live)
					if (w.TryGetTarget(out Object o)) o.m_destroyed = true;
				s_live.Clear();
			}
		}

		// Finds a class of that name (short or full) deriving from baseType in the loaded assemblies,
		// the game's before the stand-in's.
		internal static Type FindType(string className, Type baseType)
		{
			if (string.IsNullOrEmpty(className)) return null;
			string key = baseType.FullName + ":" + className;
			lock (s_typeCache)
			{
				if (s_typeCache.TryGetValue(key, out Type cached)) return cached;
			}
			Type found = null;
			Assembly own = typeof(Object).Assembly;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || !baseType.IsAssignableFrom(t) || t.IsAbstract) continue;
					if (t.FullName == className || (t.Name == className && t.DeclaringType == null))
					{
						// A type of the game wins over one of the stand-in.
						if (found == null || (found.Assembly == own && asm != own)) found = t;
					}
				}
			}
			lock (s_typeCache) s_typeCache[key] = found;
			return found;
		}
		static readonly Dictionary<string, Type> s_typeCache = new Dictionary<string, Type>();

		// Finds a method any access level, looking into base classes too, as Unity does for its messages.
		internal static MethodInfo FindMethod(Type type, string name, int maxParameters)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > maxParameters) continue;
					if (best == null || n < best.GetParameters().Length) best = m;
				}
				if (best != null) return best;
			}
			return null;
		}

	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		// A prefab loaded from Resources: not in the scene until instantiated.
		internal bool m_isAsset;
		internal bool m_dying;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			SetName(name);
			m_transform = (Transform)AttachComponent(typeof(Transform));
			EngineLoop.AddGameObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is accepted here. Unity throws when a tag is set that is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// There is no range check here. Unity accepts only layers 0 to 31 and logs an error for
		/// other values.
		/// </summary>
		public int layer { get; set; }


		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform != null ? m_transform.parent : null;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		// The old name of activeSelf, settable.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			if (value) EngineLoop.WakeUp(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogWarning("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform)) return m_transform;
			Component c = AttachComponent(componentType);
			if (c is MonoBehaviour mb) EngineLoop.Register(mb);
			// as in Unity, a text mesh comes with the renderer that draws it
			if (c is TextMesh && GetComponent(typeof(MeshRenderer)) == null) AttachComponent(typeof(MeshRenderer));
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = FindType(className, typeof(Component));
			if (t == null)
			{
				Debug.LogWarning("AddComponent asking for invalid type " + className);
				return null;
			}
			return AddComponent(t);
		}

		Component AttachComponent(Type componentType)
		{
			Component.s_constructingFor = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			finally { Component.s_constructingFor = null; }
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}



		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
			T[] res = new T[all.Length];
			for (int i = 0; i < all.Length; i++) res[i] = (T)(object)all[i];
			return res;
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.CollectInChildren(type, includeInactive, list);
		}

		// Shortcuts of old Unity: the first component of the kind, or null.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method by name on each script of this GameObject. From another thread, the call is
		// queued and made on the main loop's next frame.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Off the main thread, this stub queues the message. Unity throws instead, because
			// SendMessage may only be called from the main thread.
			if (!EngineLoop.IsMainThread)
			{
				EngineLoop.QueueMessage(this, methodName, value, options);
				return;
			}
			DeliverMessage(methodName, value, options);
		}

		internal bool DeliverMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				if (c.m_destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, 1);
				if (m == null) continue;
				received = true;
				object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { value };
				try { m.Invoke(c, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return received;
		}

		// A scene object the scene doesn't hold here is a blank placeholder of that name.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.IndexOf('/') < 0 ? go.name == name : go.transform.HierarchyPath().EndsWith(name.TrimStart('/'), StringComparison.Ordinal))
					return go;
			}
			// Unity returns null when nothing matches. This stub builds a new, empty GameObject
			// whose name is the searched string, including any path.
			return new GameObject(name);
		}

		// The scene's objects are Unity's content, not the scripts': one that the scene would hold and
		// doesn't is a blank placeholder with that tag (the main camera with its Camera).
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag) return go;
			// Unity returns null when no active object has the tag, and throws for an undefined
			// tag. This stub builds and returns a placeholder instead.
			GameObject placeholder = new GameObject(tag);
			placeholder.tag = tag;
			if (tag == "MainCamera")
				placeholder.AddComponent<Camera>();
			return placeholder;
		}


		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		internal override bool OnDestroying()
		{
			m_dying = true;
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray())
				c.DestroyNow();
			if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
			EngineLoop.RemoveGameObject(this);
			return true;
		}

		internal override Object CloneObject()
		{
			GameObject clone = CloneTree(null);
			clone.name = name + "(Clone)";
			return clone;
		}

		GameObject CloneTree(Transform parent)
		{
			GameObject clone = new GameObject(name);
			clone.tag = tag;
			clone.layer = layer;
			clone.m_activeSelf = m_activeSelf;
			Transform t = clone.m_transform;
			t.m_localPosition = m_transform.m_localPosition;
			t.m_localRotation = m_transform.m_localRotation;
			t.m_localScale = m_transform.m_localScale;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			foreach (Component c in m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.Reborn();
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				if (copy is MonoBehaviour mb)
				{
					mb.m_awoken = false;
					mb.m_started = false;
					EngineLoop.Register(mb);
				}
			}
			foreach (Transform child in m_transform.m_children)
				child.gameObject.CloneTree(t);
			return clone;
		}
	}

	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_constructingFor;
		internal GameObject m_gameObject;

		public Component()
		{
			m_gameObject = s_constructingFor;
		}

		internal object ShallowCopy() { return MemberwiseClone(); }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }

		internal override string GetName() { return m_gameObject != null ? m_gameObject.name : base.GetName(); }
		internal override void SetName(string value)
		{
			if (m_gameObject != null) m_gameObject.name = value;
			else base.SetName(value);
		}

		public string tag
		{
			get { return m_gameObject != null ? m_gameObject.tag : "Untagged"; }
			set { if (m_gameObject != null) m_gameObject.tag = value; }
		}

		public T GetComponent<T>() { return m_gameObject != null ? m_gameObject.GetComponent<T>() : default(T); }
		public Component GetComponent(Type type) { return m_gameObject != null ? m_gameObject.GetComponent(type) : null; }
		public Component[] GetComponentsInChildren(Type type) { return m_gameObject != null ? m_gameObject.GetComponentsInChildren(type) : new Component[0]; }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_gameObject != null ? m_gameObject.GetComponentsInChildren(type, includeInactive) : new Component[0]; }
		public T[] GetComponentsInChildren<T>() { return m_gameObject != null ? m_gameObject.GetComponentsInChildren<T>() : new T[0]; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (m_gameObject != null) m_gameObject.SendMessage(methodName, value, options);
		}

		internal override bool OnDestroying()
		{
			if (m_gameObject != null && !m_gameObject.m_dying && this is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + m_gameObject.name + "'.");
				return false;
			}
			if (m_gameObject != null) m_gameObject.m_components.Remove(this);
			return true;
		}
	}

	// A text drawn on the screen by the scene (none is added here, so guiText is null).
	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb) EngineLoop.EnabledChanged(mb, value);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;


		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return EngineLoop.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }


		public static void print(object message) { Debug.Log(message); }

		internal override bool OnDestroying()
		{
			EngineLoop.Unregister(this);
			return base.OnDestroying();
		}
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }

		public static ScriptableObject CreateInstance(string className)
		{
			Type t = FindType(className, typeof(ScriptableObject));
			if (t == null)
			{
				Debug.LogWarning("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(t);
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.CallMessage(so, "Awake");
			EngineLoop.CallMessage(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if ((object)newParent == m_parent) return;
			for (Transform p = newParent; p != null; p = p.m_parent)
				if (p == this) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null) newParent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = m_parent != null ? m_parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null) t = t.m_parent;
				return t;
			}
		}


		public Transform GetChild(int index) { return m_children[index]; }

		// A child by name, or by path "a/b".
		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur.m_children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		internal string HierarchyPath()
		{
			return m_parent == null ? name : m_parent.HierarchyPath() + "/" + name;
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}


		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}


		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }

	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}


	// A running coroutine: a stack of iterators (nested ones on top) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_waitFor;
		internal float m_waitUntil;
		internal int m_waitFrame;
		internal bool m_done;

		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Starts as done in this stub, whereas a Unity AsyncOperation reports false until its work
		/// completes.
		/// </summary>
		internal bool m_isDone = true;
		public bool isDone { get { return m_isDone; } }
	}





}
