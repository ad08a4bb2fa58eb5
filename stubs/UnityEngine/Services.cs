// Stand-in for the Unity 4 engine (UnityEngine): the application, time, input, screen, saved preferences, log,
// resources, GUI and social services as the scripts call them. Time and input are set by the host driver
// (Host.cs); the device's language, network and screen are settings that a host or test may change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum SystemLanguage { English, French, Spanish }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum KeyCode { Escape = 27, Mouse0 = 323 }
	public enum TextAnchor { MiddleCenter = 4 }

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => false;
		public static bool isEditor => false;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// Levels load at the end of the frame.
		public static void LoadLevel(string name) => Host.loading.Add(name);
		public static void LoadLevelAdditive(string name) => Host.loading.Add("+" + name);
		public static void Quit() => Host.quit = true;
	}

	public static class Time {
		public static float time => (float)Host.time;
		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
	}

	public static class Screen {
		public static int width = 800, height = 480;
	}

	// Ints and strings, written to the host's file on Save and read back from it on a later run.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Open(string path) {
			values.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')))
				values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : (object)f[2];
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;

		public static void Save() {
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) => Write(message);
		public static void LogWarning(object message) => Write("Warning: " + message);
		public static void LogError(object message) => Write("Error: " + message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(object line) {
			Host.log.Add(line.ToString());
			Console.WriteLine(line);
		}
	}

	// The placeholder art: Resources/<path>.png beside the assembly, as a texture of that image's size.
	public static class Resources {
		public static Object Load(string path) => Load(path, typeof(Texture2D));

		public static Object Load(string path, Type type) {
			string png = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!type.IsAssignableFrom(typeof(Texture2D)) || !File.Exists(png)) return null;
			byte[] b = File.ReadAllBytes(png);
			return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
		}
	}

	public static class GUI {
		public static int depth;
		public static Color color;
		public static Matrix4x4 matrix;

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
		public static void Label(Rect position, string text, GUIStyle style) => Host.labels.Add(text);
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
		public float lineHeight => fontSize;
	}

	public class GUIStyleState {
		public Color textColor;
	}

	// The sign-in service: it answers false unless a test signs a user in.
	public static class Social {
		public static LocalUser localUser { get; internal set; } = new LocalUser();
	}

	public class LocalUser {
		public string userName, id;
		public bool underage;
		bool signedIn;

		public void Authenticate(Action<bool> callback) => callback(signedIn);

		public void SignIn(string userName, string id) {
			this.userName = userName;
			this.id = id;
			signedIn = true;
		}
	}
}
