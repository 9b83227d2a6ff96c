// Stand-in for Unity's Time, Input, Screen, Application, SystemInfo, QualitySettings, Debug, Gizmos and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly one sixtieth of a second of unscaled time, unlike Unity,
			// which measures the real time between frames.
			unscaledDeltaTime = 1f / 60;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += unscaledDeltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, Z = 122, RightArrow = 275, LeftArrow = 276 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal sealed class Frame
		{
			internal readonly List<Touch> touches = new List<Touch>();
			internal readonly List<KeyCode> keys = new List<KeyCode>();
			internal bool overUI;
			internal void Add(Touch t, bool ui) { touches.Add(t); overUI |= ui; }
		}
		internal static readonly List<Frame> queue = new List<Frame>();
		static Frame cur = new Frame();

		internal static bool overUI => cur.overUI;   // the current touch is on the UI (read by EventSystem)
		internal static Frame At(int i) { while (queue.Count <= i) queue.Add(new Frame()); return queue[i]; }
		internal static void NextFrame() { if (queue.Count > 0) { cur = queue[0]; queue.RemoveAt(0); } else if (cur.touches.Count + cur.keys.Count > 0 || cur.overUI) cur = new Frame(); }
		internal static void Clear() { queue.Clear(); cur = new Frame(); }

		public static int touchCount => cur.touches.Count;
		public static Touch GetTouch(int index) => cur.touches[index];
		public static bool GetKeyDown(KeyCode key) => cur.keys.Contains(key);
		/// <summary>
		/// Unity reports a key's release frame here, but this stub answers the same as GetKeyDown,
		/// so it is true on the frame the key was queued.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => cur.keys.Contains(key);
		public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && cur.keys.Contains(KeyCode.Space);
		public static float GetAxisRaw(string axisName)
		{
			if (axisName != "Horizontal") return 0;
			return (GetKeyDown(KeyCode.RightArrow) || GetKeyDown(KeyCode.D) ? 1 : 0) - (GetKeyDown(KeyCode.LeftArrow) || GetKeyDown(KeyCode.A) ? 1 : 0);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		public static string persistentDataPath => Host.PersistentDataPath;
		/// <summary>
		/// The version is a fixed string here, where Unity reads it from the player settings.
		/// </summary>
		public static string version => "1.0";
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() => Host.QuitRequested = true;
		public static void OpenURL(string url) { Host.Log.Add("OpenURL " + url); Console.Error.WriteLine("OpenURL " + url); }
		public static void LoadLevel(string name) => Host.LoadScene(name);
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
	}
}
