// Stand-in for the Unity engine (not Unity's code): the scene objects, components and behaviours
// that the game's scripts use, written from their calls. Engine.cs runs their lifecycle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			bool aNull = !a, bNull = !b;
			if(aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode () {
			return base.GetHashCode();
		}

		public static void Destroy (Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy (Object obj, float t) {
			if(obj) Engine.Schedule(null, () => Engine.DestroyNow(obj), t);
		}

		public static Object Instantiate (Object original) {
			// Casts the original to GameObject, so passing a component throws here; Unity clones
			// the component's whole object and returns the copy of that component.
			return Engine.Copy((GameObject)original, null);
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage (string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}

		internal virtual Component Copy (GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke (string methodName, float time) {
			Engine.Schedule(this, () => Engine.Call(this, methodName, null), time, methodName);
		}

		public void CancelInvoke () {
			Engine.Cancel(this, null);
		}

		public void CancelInvoke (string methodName) {
			Engine.Cancel(this, methodName);
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine (string methodName) {
			Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null), methodName);
		}

		public void StopCoroutine (string methodName) {
			Engine.StopCoroutines(this, methodName);
		}

		internal override Component Copy (GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour)base.Copy(owner);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			active = value;
			if(was && !value) Engine.Deactivated(this);
			if(!was && activeInHierarchy) Engine.Activated(this);
		}

		public T GetComponent<T> () where T : Component {
			foreach(Component c in components) {
				if(c is T && c) return (T)c;
			}
			return null;
		}

		internal List<T> GetComponents<T> () where T : Component {
			List<T> found = new List<T>();
			foreach(Component c in components) {
				if(c is T && c) found.Add((T)c);
			}
			return found;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour && !Engine.loading && activeInHierarchy) Engine.Awake((MonoBehaviour)(object)c);
			return c;
		}

		/// <summary>
		/// Calls the named method, private ones too, on every behaviour of this object that has it; a
		/// method that returns IEnumerator is started as a coroutine.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach(MonoBehaviour b in GetComponents<MonoBehaviour>()) {
				IEnumerator routine = Engine.Call(b, methodName, value, false) as IEnumerator;
				if(routine != null) Engine.StartCoroutine(b, routine, methodName);
			}
		}

		/// <summary>
		/// A path with "/" is followed from a root object; a bare name matches any object. Only active
		/// objects are found.
		/// </summary>
		public static GameObject Find (string path) {
			string[] names = path.Split('/');
			foreach(GameObject go in Engine.objects.ToArray()) {
				if(go.name != names[names.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = names.Length - 1;
				while(i > 0 && t.parent != null && t.parent.name == names[i - 1]) {
					t = t.parent;
					i--;
				}
				if(i == 0 && (names.Length == 1 || t.parent == null)) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that no active object carries gives null here, even one never defined; Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			foreach(GameObject go in Engine.objects) {
				if(go.tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public Transform FindChild (string path) {
			Transform t = this;
			foreach(string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if(t == null) return null;
			}
			return t;
		}

		public void Rotate (float x, float y, float z) {
			// Adds the angles to the stored Euler angles; Unity composes the turn as a quaternion
			// in local space, which in general gives other angles once more than one axis turns.
			rotation = new Quaternion(rotation.eulerAngles + new Vector3(x, y, z));
		}
	}
}
