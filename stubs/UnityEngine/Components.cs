// Stand-in for the Unity 4 engine (UnityEngine): the built-in components that the scripts use. Nothing is rendered,
// played or simulated here: each holds its state (enabled, the clip or animation played, a velocity) for the game
// and the tests to read. The camera does the real orthographic conversions.
using System;
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float near = 0.3f;
		public int cullingMask = -1;

		public static Camera[] allCameras => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
		public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");

		Vector3 HalfView => new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1);

		public Vector3 ViewportToWorldPoint(Vector3 v) =>
			transform.position + transform.rotation * Vector3.Scale(HalfView, new Vector3(v.x * 2 - 1, v.y * 2 - 1, v.z));

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position), h = HalfView;
			return new Vector3((l.x / h.x + 1) / 2, (l.y / h.y + 1) / 2, l.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Unity's renderer.material hands out a copy of the shared material made for this
		/// renderer; here it is the shared material itself, made only when none is set.
		/// </summary>
		public Material material { get => sharedMaterial ?? (sharedMaterial = new Material()); set => sharedMaterial = value; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Mesh : Object {
		public Bounds bounds;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// SetPixel and Apply do nothing here, where Unity writes and uploads the pixels.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		/// <summary>
		/// Only records the clip; position and volume are ignored, where Unity plays it from a
		/// temporary object at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Host.sounds.Add(clip);
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour {
		public string playing;

		public bool Play(string animation) { playing = animation; return true; }
	}

	[Flags]
	public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112 }

	// No physics is simulated: a force only adds to the velocity.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) => velocity += force;
		public void WakeUp() { }
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Collision {
		public readonly GameObject gameObject;

		internal Collision(GameObject other) { gameObject = other; }

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
	}
}
