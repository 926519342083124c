// Stand-in for Unity's UnityEngine assembly (no Unity here): the device and the player
// Application, Screen, Input, LocationService, Debug, SystemInfo, iPhoneSettings, TouchScreenKeyboard,
// AndroidJavaObject and AndroidJavaClass and their enums, written from what the game's scripts call.
// The device is an Android phone held landscape; calls to the Java side go to a hook (AndroidJavaObject.Bridge).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public enum SystemLanguage
	{
		Chinese = 6,
	}

	public enum DeviceOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		FaceUp = 5,
		FaceDown = 6,
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public enum LocationServiceStatus
	{
		Stopped = 0,
		Initializing = 1,
		Running = 2,
		Failed = 3,
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		NamePhonePad = 6,
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_logCallback;
		static string s_persistentDataPath;

		internal static void ResetState()
		{
			s_logCallback = null;
			s_persistentDataPath = null;
			targetFrameRate = -1;
		}

		// A folder that exists: UNITY_PERSISTENT_DATA_PATH, else one under the user's local data (or the temp folder).
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath != null) return s_persistentDataPath;
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					if (string.IsNullOrEmpty(local)) local = Path.GetTempPath();
					path = Path.Combine(local, "basketball-manager");
				}
				try { Directory.CreateDirectory(path); }
				catch (Exception)
				{
					path = Path.Combine(Path.GetTempPath(), "basketball-manager");
					Directory.CreateDirectory(path);
				}
				return s_persistentDataPath = path;
			}
		}

		public static string dataPath { get { return Resources.RootFolder; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isPlaying { get { return true; } }

		// -1 (the default) means the phone's 30 frames a second.
		public static int targetFrameRate { get; set; } = -1;

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static SystemLanguage systemLanguage { get { return SystemLanguage.Chinese; } }

		public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }

		internal static void Logged(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = s_logCallback;
			if (cb != null) cb(condition, stackTrace, type);
		}

		public static void Quit() { EngineLoop.QuitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		// There is one scene here, made by the start; loading a level only notes it.
		public static void LoadLevel(int index)
		{
			Debug.Log("Application.LoadLevel: " + index);
		}
	}

	public static class Screen
	{
		static int Size(string variable, int fallback)
		{
			string v = Environment.GetEnvironmentVariable(variable);
			return int.TryParse(v, out int n) && n > 0 ? n : fallback;
		}

		public static int width { get { return Size("UNITY_SCREEN_WIDTH", 960); } }
		public static int height { get { return Size("UNITY_SCREEN_HEIGHT", 640); } }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public struct LocationInfo
	{
		public float latitude;
		public float longitude;
	}

	// Location is off on this device: the game finds it not enabled by the user.
	public class LocationService
	{
		public bool isEnabledByUser { get { return false; } }
		public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
		public LocationInfo lastData { get { return new LocationInfo(); } }

		public void Start() { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	// The player's input, fed by EngineLoop.MouseDown/MouseMove/MouseUp/KeyDown/KeyUp; the finger is mouse button 0.
	public static class Input
	{
		static LocationService s_location = new LocationService();

		internal static void ResetState() { s_location = new LocationService(); }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && (EngineLoop.s_mouseHeld || EngineLoop.s_mouseDownThisFrame);
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineLoop.s_mouseDownThisFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineLoop.s_mouseUpThisFrame; }

		// In pixels, bottom-left origin.
		public static Vector3 mousePosition
		{
			get { return new Vector3(EngineLoop.s_mouseGui.x, Screen.height - EngineLoop.s_mouseGui.y, 0f); }
		}

		public static bool GetKeyDown(KeyCode key) { return EngineLoop.s_keysDownThisFrame.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return EngineLoop.s_keysUpThisFrame.Contains(key); }

		public static LocationService location { get { return s_location; } }

		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
	}

	// Each message is one line on standard output, and goes to the log callback the game registered.
	public static class Debug
	{
		static readonly object s_lock = new object();

		static void Write(string prefix, string message, string stackTrace, LogType type)
		{
			string line = prefix + (message ?? "Null").Replace("\r", string.Empty).Replace("\n", "\\n");
			lock (s_lock) Console.Out.WriteLine(line);
			try { Application.Logged(message ?? "Null", stackTrace ?? string.Empty, type); }
			catch (Exception e) { lock (s_lock) Console.Out.WriteLine("Exception in log callback: " + e.Message); }
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write("Log: ", Text(message), null, LogType.Log); }
		public static void LogWarning(object message) { Write("Warning: ", Text(message), null, LogType.Warning); }
		public static void LogError(object message) { Write("Error: ", Text(message), null, LogType.Error); }

		public static void LogException(Exception exception)
		{
			while (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
				exception = exception.InnerException;
			string condition = exception.GetType().Name + ": " + exception.Message;
			string top = exception.StackTrace == null ? null : exception.StackTrace.TrimStart().Split('\n')[0].Trim();
			Write("Exception: ", top == null ? condition : condition + " " + top + (System.Environment.GetEnvironmentVariable("UNITY_LOG_STACK") != null ? exception.StackTrace : ""), exception.StackTrace, LogType.Exception);
		}
	}

	public static class SystemInfo
	{
		// Stable on a machine: a hash of its name.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken { get; set; } = true;
	}

	// The on-screen keyboard: Open gives an object whose text, done and wasCanceled the start sets
	// (EngineLoop.Keyboard is the last one opened).
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_last;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			s_last = new TouchScreenKeyboard
			{
				text = text ?? string.Empty,
				active = true,
			};
			return s_last;
		}

		public static bool visible { get { return s_last != null && s_last.active && !s_last.done; } }
		public static bool hideInput { get; set; }

		public string text { get; set; } = string.Empty;
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
	}

	// One call made on the Java side.
	public sealed class AndroidJavaCall
	{
		public string ClassName;
		public string MethodName;
		public object[] Args;
		public bool IsStatic;

		public override string ToString()
		{
			return ClassName + (IsStatic ? "." : "#") + MethodName + "(" + string.Join(", ", Array.ConvertAll(Args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")";
		}
	}

	// The door to the Java side of the plug-ins: each call (a constructor as "<init>") is kept in Calls and
	// given to Bridge, which answers it as the Java side would (null when unset).
	public class AndroidJavaObject : IDisposable
	{
		public static Func<string, string, object[], object> Bridge;

		static readonly List<AndroidJavaCall> s_calls = new List<AndroidJavaCall>();

		public static IReadOnlyList<AndroidJavaCall> Calls
		{
			get { lock (s_calls) return s_calls.ToArray(); }
		}

		public static void ClearCalls() { lock (s_calls) s_calls.Clear(); }

		readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
			Forward("<init>", args, false);
		}

		// An object the Java side gave back, with no constructor call.
		internal AndroidJavaObject(string className, bool fromJava) { m_className = className; }

		object Forward(string methodName, object[] args, bool isStatic)
		{
			args = args ?? new object[0];
			lock (s_calls) s_calls.Add(new AndroidJavaCall { ClassName = m_className, MethodName = methodName, Args = args, IsStatic = isStatic });
			Func<string, string, object[], object> bridge = Bridge;
			return bridge != null ? bridge(m_className, methodName, args) : null;
		}

		T Convert<T>(object result)
		{
			if (result is T t) return t;
			if (result == null)
			{
				if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_className, true);
				return default(T);
			}
			return (T)System.Convert.ChangeType(result, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Forward(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Forward(methodName, args, false)); }
		public void CallStatic(string methodName, params object[] args) { Forward(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Forward(methodName, args, true)); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
