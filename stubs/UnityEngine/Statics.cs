// Stand-in for the Unity engine: the static services (Debug, Time, Random, Application, Screen, Input, SystemInfo, LayerMask).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// smoothDeltaTime is plain deltaTime here, while Unity smooths it over several frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		// the frame loop's clock without timeScale: each frame is a fixed step
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
			frameCount++;
		}
		internal static void ResetClock() { time = 0f; realtimeSinceStartup = 0f; deltaTime = 0f; unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; }
	}

	public static class Random
	{
		static System.Random s_rng = new System.Random();
		public static int seed { set { s_rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string s_dataPath, s_cachePath;
		internal static void ResetPaths() { s_dataPath = s_cachePath = null; }

		// a folder from the environment variable UNITY_PERSISTENT_DATA_PATH, else a temp folder
		public static string persistentDataPath
		{
			get
			{
				if (s_dataPath == null)
				{
					var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-persistent");
					Directory.CreateDirectory(p);
					s_dataPath = p;
				}
				return s_dataPath;
			}
		}
		public static string temporaryCachePath
		{
			get
			{
				if (s_cachePath == null) { s_cachePath = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(s_cachePath); }
				return s_cachePath;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
		/// <summary>
		/// These are fixed values: the platform is always Android and the network is always
		/// reachable by LAN, whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
		// destroys the scene's objects (all but those kept by DontDestroyOnLoad) and asks EngineLoop.LevelLoader for the new ones
		public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 rotationRate { get; set; }
		public Vector3 gravity { get; set; }
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// the layer's number; a name not seen before gets the next free user layer
		public static int NameToLayer(string layerName)
		{
			lock (s_names)
			{
				int i = s_names.IndexOf(layerName);
				if (i >= 0) return i;
				if (s_names.Count >= 32) return -1;
				// Unity gives -1 for any name not set up as a layer, while this stub hands each
				// new name a free layer until 32 exist.
				s_names.Add(layerName);
				return s_names.Count - 1;
			}
		}
	}

	public static class Input
	{
		public static Gyroscope gyro { get; } = new Gyroscope();
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// No input reaches this stub: touches, keys and buttons never register.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		// an id made once and kept in persistentDataPath
		public static string deviceUniqueIdentifier
		{
			get
			{
				var path = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path).Trim();
			}
		}
		/// <summary>
		/// Always false here, while Unity reports what the device supports.
		/// </summary>
		public static bool supportsImageEffects { get { return false; } }
	}
}
