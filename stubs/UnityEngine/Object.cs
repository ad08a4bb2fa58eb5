// Stand-in for the Unity 4 engine (UnityEngine): objects, components, the transform hierarchy, messages and
// coroutines as the game's scripts use them. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null and is false, as in Unity.
		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);

		public static void Destroy(Object obj) { if (obj) Host.destroying.Add(obj); }

		public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;

		/// <summary>
		/// Searches components only, so asking for GameObject finds nothing here, where Unity
		/// returns the GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Host.Live().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// A copy of the object, its children and its components' fields; its scripts wake once it is whole.
		public static Object Instantiate(Object original) {
			GameObject copy = Copy((GameObject)original, null);
			copy.SetActive(((GameObject)original).activeSelf);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
			copy.activeFlag = false;
			Transform from = original.transform, to = copy.transform;
			to.parent = parent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in original.components.Skip(1)) {
				Component clone = (Component)c.MemberwiseClone();
				clone.owner = copy;
				if (clone is MonoBehaviour b) {
					b.awoken = b.started = false;
					b.coroutines = new List<Coroutine>();
				}
				copy.components.Add(clone);
			}
			foreach (Transform child in from.children) Copy(child.gameObject, to).activeFlag = child.gameObject.activeSelf;
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, kept;
		/// <summary>
		/// Any string can be set as a tag here; Unity rejects a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active => activeInHierarchy;

		// Scripts wake when their object first becomes active; its coroutines end when it goes inactive.
		public void SetActive(bool value) {
			// No OnEnable or OnDisable is sent here, unlike Unity.
			activeFlag = value;
			if (activeInHierarchy) Host.Awaken(this);
			else foreach (MonoBehaviour b in Host.Tree(transform).SelectMany(t => t.GetComponents<MonoBehaviour>())) b.coroutines.Clear();
		}

		public void SetActiveRecursively(bool value) {
			foreach (Transform t in Host.Tree(transform)) t.gameObject.activeFlag = value;
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// Only types named UnityEngine plus className are found, where Unity also resolves the
		/// game's own script classes by name.
		/// </summary>
		public Component AddComponent(string className) => AddComponent(Type.GetType("UnityEngine." + className));

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy) Host.Awaken(this);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
		public Component[] GetComponentsInChildren(Type type) => Host.Tree(transform)
			.Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).Where(type.IsInstanceOfType).ToArray();

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(go => go.tag == tag).ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = 0) =>
			Host.Send(new[] { this }, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = 0) {
			List<GameObject> line = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) line.Add(t.gameObject);
			Host.Send(line, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = 0) =>
			Host.Send(Host.Tree(transform).Select(t => t.gameObject), methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public bool active => owner.active;

		public Rigidbody rigidbody => owner.rigidbody;
		public Renderer renderer => owner.renderer;
		public Collider collider => owner.collider;
		public Animation animation => owner.animation;
		public AudioSource audio => owner.audio;

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public T[] GetComponents<T>() where T : Component => owner.components.OfType<T>().Where(c => !c.destroyed).ToArray();
		public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
		public Component[] GetComponentsInChildren(Type type) => owner.GetComponentsInChildren(type);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = 0) => owner.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = 0) => owner.SendMessageUpwards(methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => owner.SendMessageUpwards(methodName, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = 0) => owner.BroadcastMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => owner.BroadcastMessage(methodName, options);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(routine);
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopAllCoroutines() => coroutines.Clear();
	}

	// Runs to its next yield; resumes on a later frame, or once Time.time has reached a WaitForSeconds.
	public sealed class Coroutine {
		readonly IEnumerator routine;
		int frame;
		double until;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal bool Ready => Host.frame > frame && Host.time >= until - 1e-6;

		/// <summary>
		/// Any yield other than WaitForSeconds waits a single frame, including a yielded Coroutine,
		/// which Unity would wait on until it finishes.
		/// </summary>
		internal void Advance() {
			routine.MoveNext();
			frame = Host.frame;
			until = routine.Current is WaitForSeconds w ? Host.time + w.seconds : 0;
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
			set {
				if (parent == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
				localPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
			}
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		/// <summary>
		/// Matches only a direct child's exact name; Unity also follows paths such as "a/b".
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
	}
}
