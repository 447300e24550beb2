// Stand-in for the Unity engine's player loop (not Unity's code): scene loading, Awake, Start and
// Update, Invoke, coroutines, deferred Destroy, rigidbody motion and OnBecameInvisible, as the
// game's scripts rely on them. The host registers each scene's builder in Engine.scenes and drives
// Frame with a chosen frame time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static TextWriter output = Console.Out;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string sceneName;
		public static bool quit;
		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static double time;
		static int frameCount;
		static string pendingLevel;

		class Timed {
			public MonoBehaviour owner;
			public string name;
			public Action action;
			public double due;
		}

		class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double due;
			public int frame;
		}

		static List<Timed> timers = new List<Timed>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Print (string line) {
			output.WriteLine(line);
		}

		/// <summary>
		/// Replaces the scene now: every object of the old one is destroyed, the builder makes the new
		/// one, then its active objects get Awake in creation order and its enabled behaviours Start.
		/// </summary>
		public static void LoadScene (string name) {
			pendingLevel = null;
			foreach(GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			timers.Clear();
			routines.Clear();
			sceneName = name;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach(GameObject go in objects.ToArray()) {
				if(go.activeInHierarchy) AwakeObject(go);
			}
			StartPending();
		}

		internal static void RequestLoad (string name) {
			pendingLevel = name;
		}

		/// <summary>
		/// Takes an object built in code out of the scene so that it only serves as a prefab.
		/// </summary>
		public static GameObject Prefab (GameObject go) {
			objects.Remove(go);
			foreach(Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frameCount++;
			StartPending();
			foreach(MonoBehaviour b in Behaviours()) {
				if(b && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update", null, false);
			}
			foreach(Timed t in timers.ToArray()) {
				if(t.due <= time && timers.Remove(t) && (ReferenceEquals(t.owner, null) || t.owner)) t.action();
			}
			foreach(Routine r in routines.ToArray()) {
				if(routines.Contains(r) && r.due <= time && r.frame < frameCount) Step(r);
			}
			MoveAndView(deltaTime);
			Input.keys.Clear();
			if(pendingLevel != null) LoadScene(pendingLevel);
		}

		/// <summary>
		/// Sends a message to every behaviour of every active object, as the engine does with
		/// OnApplicationPause.
		/// </summary>
		public static void Broadcast (string methodName, object value) {
			foreach(GameObject go in objects.ToArray()) {
				if(go && go.activeInHierarchy) go.SendMessage(methodName, value);
			}
		}

		/// <summary>
		/// Ends the application: PlayerPrefs are written, as the engine does on quit.
		/// </summary>
		public static void Quit () {
			PlayerPrefs.Save();
			quit = true;
		}

		/// <summary>
		/// Moves each non-kinematic rigidbody by its velocity (no gravity, no collisions); a shown
		/// renderer whose object leaves the main camera's view gets OnBecameInvisible once.
		/// </summary>
		static void MoveAndView (float deltaTime) {
			Camera camera = Camera.main;
			foreach(GameObject go in objects.ToArray()) {
				if(!go || !go.activeInHierarchy) continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if(body && !body.isKinematic) go.transform.position = go.transform.position + body.velocity * deltaTime;
				Renderer renderer = go.GetComponent<Renderer>();
				if(!renderer || !camera) continue;
				bool seen = renderer.enabled && camera.Sees(go.transform.position);
				if(renderer.seen && !seen && renderer.enabled) go.SendMessage("OnBecameInvisible");
				renderer.seen = seen;
			}
		}

		static List<MonoBehaviour> Behaviours () {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach(GameObject go in objects.ToArray()) all.AddRange(go.GetComponents<MonoBehaviour>());
			return all;
		}

		static void StartPending () {
			foreach(MonoBehaviour b in Behaviours()) {
				if(b && b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start", null, false);
				}
			}
		}

		internal static void Awake (MonoBehaviour b) {
			if(b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null, false);
		}

		static void AwakeObject (GameObject go) {
			foreach(MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Awake(b);
			foreach(Transform child in go.transform.children.ToArray()) {
				if(child.gameObject.activeSelf) AwakeObject(child.gameObject);
			}
		}

		internal static void Activated (GameObject go) {
			if(!loading) AwakeObject(go);
		}

		internal static void Deactivated (GameObject go) {
			routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		internal static void DestroyNow (Object obj) {
			if(!obj) return;
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if(ReferenceEquals(go, null)) {
				Component c = (Component)obj;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach(Component c in go.components) c.destroyed = true;
			foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			go.transform.parent = null;
			objects.Remove(go);
		}

		internal static GameObject Copy (GameObject original, Transform parent) {
			bool wasLoading = loading;
			loading = true;
			GameObject go = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			go.tag = original.tag;
			go.transform.parent = parent;
			go.transform.position = original.transform.position;
			go.transform.rotation = original.transform.rotation;
			go.transform.localScale = original.transform.localScale;
			foreach(Component c in original.components) go.components.Add(c.Copy(go));
			foreach(Transform child in original.transform.children) Copy(child.gameObject, go.transform);
			if(!original.activeSelf) go.SetActive(false);
			loading = wasLoading;
			if(parent == null && !loading && go.activeInHierarchy) AwakeObject(go);
			return go;
		}

		internal static void Schedule (MonoBehaviour owner, Action action, float delay, string name = null) {
			timers.Add(new Timed { owner = owner, name = name, action = action, due = time + delay });
		}

		internal static void Cancel (MonoBehaviour owner, string name) {
			timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && t.name != null && (name == null || t.name == name));
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body, string name) {
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Step(r);
		}

		internal static void StopCoroutines (MonoBehaviour owner, string name) {
			routines.RemoveAll(r => ReferenceEquals(r.owner, owner) && r.name == name);
		}

		static void Step (Routine r) {
			if(!r.owner || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.due = time + (wait == null ? 0 : wait.seconds);
			r.frame = frameCount;
		}

		static MethodInfo Method (Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo found;
			if(methods.TryGetValue(key, out found)) return found;
			for(Type t = type; t != null && found == null; t = t.BaseType) {
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(m.Name == name && m.GetParameters().Length <= 1) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Calls a method by name, private ones too, with the value when the method takes one.
		/// </summary>
		internal static object Call (MonoBehaviour b, string name, object value, bool required = true) {
			MethodInfo m = Method(b.GetType(), name);
			if(m == null) {
				if(required) throw new MissingMethodException(b.GetType().Name, name);
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try {
				return m.Invoke(b, args);
			} catch(TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
