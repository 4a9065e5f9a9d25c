// Stand-in for Unity's Time, Input, Application, Screen and SystemInfo (Unity engine, not rebuilt): the state that the player loop and the host set.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Unlike Unity, where this is wall-clock time since the player launched, this value moves
		/// only when the host steps a frame. It also equals unscaledTime.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = unscaledDeltaTime = unscaledTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static partial class Input
	{
		private static bool s_Pending, s_Down, s_Held, s_Up, s_Release;

		public static Vector3 mousePosition { get; set; }
		// the host's tap is also one finger on the screen: down in one frame, up in the next
		public static int touchCount { get { return s_Down || s_Up ? 1 : 0; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

		/// <summary>Host: a tap with the left button at a screen point, pressed in the next frame and released in the one after.</summary>
		public static void Tap(Vector2 position)
		{
			mousePosition = position;
			s_Pending = true;
		}

		internal static void BeginFrame()
		{
			s_Down = s_Up = false;
			if (s_Release) { s_Up = true; s_Held = false; s_Release = false; }
			if (s_Pending) { s_Down = s_Held = true; s_Pending = false; s_Release = true; }
		}

		internal static void EndFrame() { }

		internal static void Reset() { s_Pending = s_Down = s_Held = s_Up = s_Release = false; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, ChineseSimplified = 40, Unknown = 42 }

	public static partial class Application
	{
		/// <summary>
		/// Without the UNITY_STUB_DATA variable, each process gets a fresh temporary root. Data
		/// written under persistentDataPath then does not carry over to the next run, unlike
		/// Unity's per-application persistent folder.
		/// </summary>
		private static readonly string s_Root = Environment.GetEnvironmentVariable("UNITY_STUB_DATA")
			?? Path.Combine(Path.GetTempPath(), "unity-stub-" + Guid.NewGuid().ToString("N"));

		public static string loadedLevelName { get; private set; } = string.Empty;
		public static int loadedLevel { get; private set; } = -1;
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// This is fixed whatever machine runs the code, unlike Unity, which reports the platform
		/// it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string dataPath { get { return Folder("data"); } }
		public static string streamingAssetsPath { get { return Folder("data/StreamingAssets"); } }

		private static string Folder(string name)
		{
			string path = Path.Combine(s_Root, name);
			Directory.CreateDirectory(path);
			return path;
		}

		internal static void SetLevel(string name, int index)
		{
			loadedLevelName = name;
			loadedLevel = index;
		}

		internal static void ResetLevel()
		{
			loadedLevelName = string.Empty;
			loadedLevel = -1;
		}

		public static void LoadLevel(string name) { EngineHost.LoadScene(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadScene(name, false); }
		public static void LoadLevelAdditive(string name) { EngineHost.LoadScene(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineHost.LoadScene(name, true); }
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get { return 326f; } }
	}

	public static partial class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
	}
}
