// Stand-in for the Unity engine (not Unity's code): values, time, input and the physics, rendering,
// animation and sound components, kept as plain data for the game's scripts to set and read; only
// a rigidbody's velocity and a renderer leaving the camera's view act, in Engine.Frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>
	/// A rotation kept as its Euler angles.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public Quaternion (Vector3 euler) {
			eulerAngles = euler;
		}

		public static Quaternion identity { get { return new Quaternion(Vector3.zero); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

		public static bool operator == (Color x, Color y) {
			return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		}

		public static bool operator != (Color x, Color y) {
			return !(x == y);
		}

		public override bool Equals (object o) {
			return o is Color && (Color)o == this;
		}

		public override int GetHashCode () {
			return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
		}
	}

	public static class Mathf {
		public static float Pow (float f, float p) {
			return (float)Math.Pow(f, p);
		}
	}

	public static class Random {
		internal static System.Random generator = new System.Random();

		public static float value { get { return (float)generator.NextDouble(); } }

		public static float Range (float min, float max) {
			return min + (max - min) * value;
		}

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range (int min, int max) {
			return generator.Next(min, max);
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input {
		/// <summary>
		/// Keys down in this frame; the host sets them, the frame clears them.
		/// </summary>
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetKey (KeyCode key) {
			return keys.Contains(key);
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		const float SCREEN_WIDTH = 320f, SCREEN_HEIGHT = 480f;

		/// <summary>
		/// A plain mapping: a 320 x 480 screen centred on the camera, 100 screen pixels a world unit,
		/// z the distance from the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - SCREEN_WIDTH / 2f) / 100f, c.y + (p.y - SCREEN_HEIGHT / 2f) / 100f, c.z + p.z);
		}

		/// <summary>
		/// Whether the point lies in the world area that the screen maps to.
		/// </summary>
		internal bool Sees (Vector3 p) {
			Vector3 low = ScreenToWorldPoint(Vector3.zero), high = ScreenToWorldPoint(new Vector3(SCREEN_WIDTH, SCREEN_HEIGHT, 0));
			return p.x >= low.x && p.x <= high.x && p.y >= low.y && p.y <= high.y;
		}
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
		internal bool seen;	// shown in the main camera's view at the last frame

		internal override Component Copy (GameObject owner) {
			Renderer copy = (Renderer)base.Copy(owner);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void WakeUp () {
		}

		/// <summary>
		/// Adds the force to the velocity; the frame moves a non-kinematic body by its velocity.
		/// </summary>
		public void AddForce (Vector3 force) {
			velocity = velocity + force;
		}
	}

	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public bool isPlaying;

		public void Play () {
			isPlaying = clip != null;
		}

		public void PlayDelayed (float delay) {
			Play();
		}

		public void PlayOneShot (AudioClip clip) {
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool (string name) {
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public static class Handheld {
		public static void StartActivityIndicator () {
		}

		public static void StopActivityIndicator () {
		}
	}
}
