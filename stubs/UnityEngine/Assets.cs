// Stand-in for Unity's UnityEngine assembly (no Unity here): assets and the 3D scene's components
// Resources, TextAsset, Texture, Texture2D, RenderTexture, Font, Material, Shader, Mesh, AudioClip,
// AssetBundle, Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Camera, Animation,
// AnimationState, ParticleSystem, TextMesh, Graphics,
// written from what the game's scripts call. Text assets come from the checkout's Resources/ folder;
// other art is missing here and loads as a blank placeholder of the asked type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}

	public enum RenderTextureReadWrite
	{
		Default = 0,
		sRGB = 2,
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static string s_root;

		internal static void ResetState()
		{
			lock (s_loaded)
			{
				s_loaded.Clear();
				s_root = null;
			}
		}

		// The folder Resources/ at the root of the checkout (the folder holding Assembly-CSharp.csproj),
		// or the folder named by UNITY_RESOURCES.
		public static string RootFolder
		{
			get
			{
				if (s_root != null) return s_root;
				string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
				if (!string.IsNullOrEmpty(env)) return s_root = env;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				{
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj")))
							return s_root = Path.Combine(d.FullName, "Resources");
					}
				}
				return s_root = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
		}

		static string FindTextFile(string path)
		{
			string root = RootFolder;
			string rel = path.Replace('\\', '/').TrimStart('/');
			foreach (string ext in new[] { ".txt", ".json", ".bytes" })
			{
				string file = Path.Combine(root, rel + ext);
				if (File.Exists(file)) return file;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A text asset when a file path.txt, path.json or path.bytes exists; else, for any other kind
		// than TextAsset, a blank placeholder of that kind (a missing picture when the kind isn't told).
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			lock (s_loaded)
			{
				if (s_loaded.TryGetValue(key, out Object cached) && cached) return cached;
			}
			Object result = null;
			string file = FindTextFile(path);
			Type kind = type == typeof(Object) ? GuessKind(path) : type;
			if (file != null && kind == typeof(GameObject))
			{
				result = Prefab(System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)).RootElement, null);
			}
			else if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
			{
				result = new TextAsset(File.ReadAllBytes(file));
			}
			else if (type != typeof(TextAsset))
			{
				result = Placeholder(kind);
			}
			if (result == null) return null;
			int slash = path.LastIndexOf('/');
			result.name = slash >= 0 ? path.Substring(slash + 1) : path;
			lock (s_loaded) s_loaded[key] = result;
			return result;
		}

		// The kind of a missing asset, from the folder it is asked in.
		static Type GuessKind(string path)
		{
			string p = path.Replace('\\', '/').TrimStart('/').ToLowerInvariant();
			if (p.StartsWith("fonts/")) return typeof(Font);
			if (p.StartsWith("materials/")) return typeof(Material);
			if (p.StartsWith("shaders/")) return typeof(Shader);
			if (p.StartsWith("prefabs/") || p.StartsWith("meshes/") || p.StartsWith("models/") || p.StartsWith("characters/")) return typeof(GameObject);
			if (p.StartsWith("sounds/") || p.StartsWith("sound/") || p.StartsWith("audio/") || p.StartsWith("music/")) return typeof(AudioClip);
			return typeof(Texture2D);
		}

		// A prefab's placeholder from its description (path.json): the hierarchy the game's code looks up,
		// {"name", "tag", "components": [type names], "children": [...]}, with no art.
		static GameObject Prefab(System.Text.Json.JsonElement e, Transform parent)
		{
			GameObject go = new GameObject(e.TryGetProperty("name", out System.Text.Json.JsonElement n) ? n.GetString() : "prefab");
			go.m_isAsset = true;
			if (e.TryGetProperty("tag", out System.Text.Json.JsonElement tag)) go.tag = tag.GetString();
			if (parent != null) go.transform.parent = parent;
			if (e.TryGetProperty("components", out System.Text.Json.JsonElement components))
				foreach (System.Text.Json.JsonElement c in components.EnumerateArray()) go.AddComponent(c.GetString());
			if (e.TryGetProperty("children", out System.Text.Json.JsonElement children))
				foreach (System.Text.Json.JsonElement c in children.EnumerateArray()) Prefab(c, go.transform);
			return go;
		}

		static Object Placeholder(Type kind)
		{
			if (kind == typeof(GameObject))
			{
				GameObject prefab = new GameObject("prefab");
				prefab.m_isAsset = true;
				return prefab;
			}
			if (kind == typeof(Texture2D) || kind == typeof(Texture)) return new Texture2D(Texture2D.PlaceholderSize, Texture2D.PlaceholderSize);
			if (kind == typeof(Material)) return new Material(Shader.Find("Diffuse"));
			if (kind.IsAbstract || typeof(Component).IsAssignableFrom(kind)) return null;
			try { return (Object)Activator.CreateInstance(kind, true); }
			catch (MissingMethodException) { return null; }
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in Object.LiveObjects())
				if (!o.m_destroyed && type.IsInstanceOfType(o)) list.Add(o);
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if ((object)assetToUnload == null) return;
			lock (s_loaded)
			{
				List<string> keys = new List<string>();
				foreach (KeyValuePair<string, Object> kv in s_loaded)
					if (ReferenceEquals(kv.Value, assetToUnload)) keys.Add(kv.Key);
				foreach (string k in keys) s_loaded.Remove(k);
			}
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() { m_bytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes { get { return m_bytes; } }

		public string text
		{
			get
			{
				// UTF-8, without its byte order mark.
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
	}

	public class Texture2D : Texture
	{
		// The size of a missing picture.
		internal const int PlaceholderSize = 64;

		Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
		/// <summary>
		/// The format, mipChain and linear arguments are dropped, so the texture keeps only its
		/// size; Unity keeps the format and builds mipmaps from them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
		{
			m_width = width;
			m_height = height;
		}


		Color[] Pixels
		{
			get
			{
				if (m_pixels == null || m_pixels.Length != m_width * m_height) m_pixels = new Color[Math.Max(0, m_width * m_height)];
				return m_pixels;
			}
		}

		public Color GetPixel(int x, int y)
		{
			if (m_width <= 0 || m_height <= 0) return Color.clear;
			// Out-of-range coordinates always clamp here, because this Texture has no wrap mode;
			// Unity clamps or repeats them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			return Pixels[y * m_width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			Pixels[y * m_width + x] = color;
		}

		public Color GetPixelBilinear(float u, float v)
		{
			if (m_width <= 0 || m_height <= 0) return Color.clear;
			float fx = u * m_width - 0.5f, fy = v * m_height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(a, b, ty);
		}

		public Color[] GetPixels() { return GetPixels(0, 0, m_width, m_height); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] res = new Color[Math.Max(0, blockWidth * blockHeight)];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					res[j * blockWidth + i] = GetPixel(x + i, y + j);
			return res;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_width, m_height, colors); }
		/// <summary>
		/// miplevel is ignored and level 0 is written, whereas Unity writes the given mipmap level.
		/// </summary>
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
				{
					int k = j * blockWidth + i;
					if (k < colors.Length) SetPixel(x + i, y + j, colors[k]);
				}
		}

		/// <summary>
		/// The Apply overloads do nothing here; in Unity they upload the pixels set by SetPixel(s)
		/// to the GPU, and those changes show only after that.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public void Compress(bool highQuality) { }

		/// <summary>
		/// After Resize every pixel reads as clear here, while Unity leaves the contents undefined
		/// until they are set.
		/// </summary>
		public bool Resize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = null;
			return true;
		}

		/// <summary>
		/// format and hasMipMap are ignored, unlike Unity, which changes the texture's format and
		/// mipmaps to them.
		/// </summary>
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			return Resize(width, height);
		}

		// Reads from the active render target, which draws nothing here: the pixels read are blank.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.clear);
		}

		// Takes the size of a PNG or JPEG image; its pixels are not decoded here.
		internal bool LoadImage(byte[] data)
		{
			if (!ImageSize(data, out int w, out int h)) return false;
			Resize(w, h);
			return true;
		}

		internal static bool ImageSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		// A real PNG (8-bit RGBA) of the pixels, bottom row last as in a picture.
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt(ihdr, 0, m_width);
			WriteInt(ihdr, 4, m_height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			MemoryStream raw = new MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = GetPixel(x, y);
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				zs.Write(raw.GetBuffer(), 0, (int)raw.Length);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
			byte[] c = new byte[4];
			WriteInt(c, 0, (int)crc);
			s.Write(c, 0, 4);
		}

		static uint Crc(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
		/// <summary>
		/// depth, format and readWrite are dropped; Unity's RenderTexture keeps them as its depth
		/// buffer and colour format.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			m_width = width;
			m_height = height;
		}


		/// <summary>
		/// This only reports true; Unity's Create allocates the surface on the GPU.
		/// </summary>
		public bool Create() { return true; }
	}

	public class Font : Object
	{

		public Material material { get; set; } = new Material(Shader.Find("GUI/Text Shader"));
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		// Any shader asked for is there (a blank one of that name).
		public static Shader Find(string name)
		{
			lock (s_shaders)
			{
				if (!s_shaders.TryGetValue(name ?? string.Empty, out Shader s) || !s)
				{
					s = new Shader();
					s.name = name;
					s_shaders[name ?? string.Empty] = s;
				}
				return s;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			foreach (KeyValuePair<string, object> kv in source.m_properties) m_properties[kv.Key] = kv.Value;
			name = source.name;
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string name, T fallback)
		{
			return m_properties.TryGetValue(name, out object v) && v is T t ? t : fallback;
		}

		public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }
		Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { m_properties[propertyName] = texture; }
		Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetFloat(string propertyName, float value) { m_properties[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 vector) { m_properties[propertyName] = vector; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_properties[propertyName + "_ST.scale"] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];

		// Nothing is drawn here: there are no normals to keep.
		public void RecalculateNormals() { }

	}

	public class AudioClip : Object
	{
	}

	public class AssetBundle : Object
	{
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[] { new Material(Shader.Find("Diffuse")) };

		public bool enabled { get; set; } = true;

		public Material material
		{
			// The getter hands out the stored material itself, whereas Unity's getter first clones
			// a shared material for this renderer alone.
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { m_materials = new Material[] { value }; }
		}


		/// <summary>
		/// The getter hands out the stored array, so changing its elements changes this renderer;
		/// Unity's getter returns a new array that has to be set back.
		/// </summary>
		public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }

		public Bounds bounds
		{
			// This is an empty box at the transform's position (the origin without a transform);
			// Unity gives the world-space box around the drawn mesh.
			get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public float characterSize { get; set; } = 1f;
		public TextAlignment alignment { get; set; }
		public Color color { get; set; } = Color.white;
	}


	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		// Draws nothing here.
		public void Render() { }

		public float GetScreenWidth() { return targetTexture != null ? targetTexture.width : Screen.width; }
		public float GetScreenHeight() { return targetTexture != null ? targetTexture.height : Screen.height; }

		public float aspect { get { float h = GetScreenHeight(); return h > 0f ? GetScreenWidth() / h : 1f; } }

		// A world point to pixels (bottom-left origin) and its distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform != null ? Quaternion.Inverse(transform.rotation) * (position - transform.position) : position;
			float w = GetScreenWidth(), h = GetScreenHeight();
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				float z = Math.Abs(local.z) < 1E-06f ? 1E-06f : local.z;
				nx = local.x / (z * t * aspect);
				ny = local.y / (z * t);
			}
			return new Vector3((nx + 1f) * 0.5f * w, (ny + 1f) * 0.5f * h, local.z);
		}
	}

	public class AnimationState
	{
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get; set; }

		// True when there is a state, as Unity's tracked references.
		public static implicit operator bool(AnimationState state) { return state != null; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		AnimationState m_playing;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.name == name) return s;
				// An unknown name creates and keeps a new state, so the indexer never gives null;
				// Unity's gives null for a clip that the component doesn't hold.
				AnimationState created = new AnimationState { name = name };
				m_states.Add(created);
				return created;
			}
		}

		/// <summary>
		/// No time passes for a state here, so one plays until Stop; in Unity, isPlaying turns
		/// false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get { return m_playing != null; } }

		public bool Play()
		{
			// This plays the first state that was looked up or played, whereas Unity plays the
			// component's default clip.
			if (m_states.Count == 0) return false;
			return Play(m_states[0].name);
		}

		public bool Play(string animation)
		{
			// This always returns true, even for a name with no clip, and leaves other states
			// enabled; Unity returns false when no such clip exists and by default stops the
			// others in the same layer.
			m_playing = this[animation];
			m_playing.enabled = true;
			m_playing.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states) s.enabled = false;
			m_playing = null;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			s.enabled = false;
			if (m_playing == s) m_playing = null;
		}

		public bool IsPlaying(string name) { return m_playing != null && m_playing.name == name; }

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{

		/// <summary>
		/// Play and Clear do nothing here; in Unity, Play starts emission and Clear removes the
		/// live particles.
		/// </summary>
		public void Play() { }
		public void Clear() { }
	}



	public static class Graphics
	{
		// Draws nothing; in OnGUI's Repaint it is kept in the list of what was drawn, as GUI.DrawTexture.
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
		{
			if (texture == null) return;
			GUI.Record("image", screenRect, null, texture);
		}
	}
}
