// Not Unity API: the host driver that plays the engine's part for the example and the tests. It registers scene
// builders, steps frames (Start, Update, coroutines, LateUpdate, OnGUI, then destroys and a pending level load),
// presses keys and the mouse, clicks buttons, raises collisions, keeps what the game logged and drew, and resets all.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroying = new List<Object>();
		internal static readonly List<string> loading = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		internal static int frame;
		internal static double time;

		public static readonly List<string> log = new List<string>();
		public static readonly List<string> labels = new List<string>();
		public static readonly List<AudioClip> sounds = new List<AudioClip>();
		public static bool quit;

		public static void Scene(string name, Action build) => scenes[name] = build;

		/// <summary>
		/// Unlike Unity, no FixedUpdate, OnEnable or OnDisable is ever sent and no physics runs;
		/// collisions happen only through Collide.
		/// </summary>
		public static void Step(float seconds, int frames = 1) {
			for (int i = 0; i < frames; i++) {
				frame++;
				time += seconds;
				Time.deltaTime = seconds;
				labels.Clear();
				Run(null);
				Run("Update");
				foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy))
					foreach (Coroutine c in b.coroutines.ToArray())
						if (c.Ready && b.coroutines.Contains(c)) c.Advance();
				Run("LateUpdate");
				Run("OnGUI");
				DestroyPending();
				foreach (string level in loading.ToArray()) {
					loading.Remove(level);
					Load(level.TrimStart('+'), level.StartsWith("+"));
				}
				DestroyPending();
				Input.down.Clear();
				Input.up.Clear();
			}
		}

		public static void Press(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }
		public static void Point(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

		// The engine's mouse raycast hit this object: Unity's click message.
		public static void Click(GameObject button) => button.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);

		// What the physics engine would report to self about other: a Collision, or other's Collider for triggers.
		public static void Collide(GameObject self, GameObject other, string message) =>
			self.SendMessage(message, message.StartsWith("OnTrigger") ? other.collider : (object)new Collision(other), SendMessageOptions.DontRequireReceiver);

		public static void Reset(string prefsFile = null) {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			destroying.Clear();
			loading.Clear();
			scenes.Clear();
			log.Clear();
			labels.Clear();
			sounds.Clear();
			quit = false;
			frame = 0;
			time = 0;
			Time.deltaTime = 0;
			Input.held.Clear();
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.Open(prefsFile);
			Application.loadedLevelName = "";
			Application.systemLanguage = SystemLanguage.English;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Social.localUser = new LocalUser();
			Prime31.AbstractManager.Reset();
			ChartBoostAndroid.Reset();
			GoogleIAB.Reset();
			HeyzapLib.calls.Clear();
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(go => go.activeInHierarchy).ToArray();

		internal static IEnumerable<Transform> Tree(Transform t) =>
			new[] { t }.Concat(t.children.ToArray().SelectMany(Tree));

		static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

		static bool Running(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

		// Start runs before a script's first Update.
		static void Run(string message) {
			foreach (MonoBehaviour b in Behaviours())
				if (Running(b)) {
					if (!b.started) {
						b.started = true;
						Call(b, "Start", null);
					}
					if (message != null && Running(b)) Call(b, message, null);
				}
		}

		internal static void Awaken(GameObject root) {
			foreach (Transform t in Tree(root.transform))
				foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>())
					if (!b.awoken && b.gameObject.activeInHierarchy) {
						b.awoken = true;
						Call(b, "Awake", null);
					}
		}

		internal static void Send(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in targets.ToArray())
				if (go.activeInHierarchy && !go.destroyed)
					foreach (MonoBehaviour b in go.transform.GetComponents<MonoBehaviour>())
						received |= Call(b, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// A script's method of that name, public or not, taking nothing or the value given; an exception is logged, as Unity does.
		static bool Call(MonoBehaviour b, string name, object value) {
			string key = b.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				methods[key] = found = list.ToArray();
			}
			foreach (MethodInfo m in found) {
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && !p[0].ParameterType.IsInstanceOfType(value) || p.Length > 1) continue;
				try {
					m.Invoke(b, p.Length == 0 ? null : new[] { value });
				} catch (TargetInvocationException e) {
					Debug.LogError(e.InnerException);
				}
				return true;
			}
			return false;
		}

		static void DestroyPending() {
			Object[] now = destroying.ToArray();
			destroying.Clear();
			foreach (Object o in now) Remove(o);
		}

		static void Remove(Object o) {
			if (o.destroyed) return;
			if (o is Component c) {
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			GameObject root = (GameObject)o;
			foreach (Transform t in Tree(root.transform)) {
				foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDestroy", null);
				t.gameObject.components.ForEach(x => x.destroyed = true);
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			root.transform.parent?.children.Remove(root.transform);
		}

		// LoadLevel ends every object that DontDestroyOnLoad did not keep; LoadLevelAdditive ("+name") ends none.
		static void Load(string name, bool additive) {
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.kept) Remove(go);
			GameObject[] stayed = objects.ToArray();
			if (scenes.TryGetValue(name, out Action build)) build();
			if (additive) return;
			Application.loadedLevelName = name;
			// Unity sends OnLevelWasLoaded to the new scene's scripts as well; here only objects
			// that existed before the build, those kept through the load, get it.
			Send(stayed, "OnLevelWasLoaded", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
