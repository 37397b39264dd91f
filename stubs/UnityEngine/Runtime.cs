// Stand-in for the Unity engine's runtime services: time, input, screen, application, logging,
// saved preferences, resources and scene management.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;

		internal static void Advance(float step) {
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; timeScale = 1; }
	}

	public enum KeyCode { None, Escape, F1, F2, F3, F4, F5 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool down, held, up;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Only button 0 is ever reported in this stub; Unity's mouse-button calls also answer for
		/// the right (1) and middle (2) buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;

		internal static void EndFrame() {
			keys.Clear();
			down = up = false;
			touches = new Touch[0];
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		/// <summary>Dots per inch of the stand-in display, read by the Android display metrics.</summary>
		public static float dpi = 320;
		public static int sleepTimeout;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool runInBackground;
		/// <summary>Set by Quit; the host's loop ends on it. The process itself goes on.</summary>
		public static bool quitRequested;
		/// <summary>The folder that holds Resources: the program's output folder.</summary>
		public static string dataPath => AppContext.BaseDirectory;
		/// <summary>
		/// This stub only prints the address, which tests read back. Unity instead hands the
		/// address to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// This stub writes to standard output. Unity sends the message to the player log as an
		/// error.
		/// </summary>
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	/// <summary>Kept in PlayerPrefs.json beside the program, written by Save, as the host does on quit.</summary>
	public static class PlayerPrefs {
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static readonly Dictionary<string, string> values = File.Exists(file)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		static string Get(string key, string type) => values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null;
		static void Set(string key, string type, string value) => values[key] = type + value;

		public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) =>
			Get(key, "f:") is string v ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i:", value.ToString());
		public static void SetFloat(string key, float value) => Set(key, "f:", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:", value);
		public static void DeleteAll() => values.Clear();
		public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(values));
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	/// <summary>Loads from the Resources folder of the program's output: text files and PNG images.</summary>
	public static class Resources {
		static string Find(string path) {
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			return Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		static Object Load(string path, Type type) {
			string file = Find(path);
			if (file == null) return null;
			if (!file.EndsWith(".png")) return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
			Texture2D texture = Texture2D.FromPng(File.ReadAllBytes(file));
			texture.name = Path.GetFileNameWithoutExtension(file);
			if (type != typeof(Sprite)) return texture;
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			sprite.name = texture.name;
			return sprite;
		}

		/// <summary>
		/// This stub returns at once and frees nothing. Unity unloads the assets that are no longer
		/// referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static int sceneCountInBuildSettings => Engine.scenes.Count;
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene < 0 ? "" : Engine.scenes[Engine.activeScene].name };
		/// <summary>The load happens at the end of the frame.</summary>
		public static void LoadScene(int index) => Engine.pendingScene = index;
		public static void LoadScene(string name) => LoadScene(Engine.scenes.FindIndex(s => s.name == name));
	}
}
