// Stand-in for the Unity engine (not Unity's code): the application, PlayerPrefs kept in a file,
// Resources read from the output folder, and the Android plug-in bridge, which prints each call as
// "plugin CLASS.METHOD(args)" instead of reaching a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public static class Application {
		/// <summary>
		/// The environment variable PERSISTENT_DATA_PATH moves it from the user's data folder.
		/// </summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if(string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cat-idle");
				return path;
			}
		}

		/// <summary>
		/// The scene is replaced at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.RequestLoad(name);
		}

		public static void OpenURL (string url) {
			Engine.Print("open " + url);
		}

		public static void Quit () {
			Engine.Print("quit");
			Engine.Quit();
		}

		/// <summary>
		/// Nothing is rendered, so a blank one-pixel PNG stands for the screen.
		/// </summary>
		public static void CaptureScreenshot (string filename) {
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
			Engine.Print("screenshot " + path);
		}
	}

	/// <summary>
	/// Ints and strings in one JSON file, PlayerPrefs.json, under persistentDataPath; missing keys read
	/// 0 and "".
	/// </summary>
	public static class PlayerPrefs {
		class Data {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Data data;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Data Prefs {
			get {
				string path = FilePath;
				if(path != loadedFrom) {
					loadedFrom = path;
					data = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path)) : new Data();
				}
				return data;
			}
		}

		public static int GetInt (string key) {
			int value;
			return Prefs.ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Prefs.strings.Remove(key);
			Prefs.ints[key] = value;
		}

		public static string GetString (string key) {
			string value;
			return Prefs.strings.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString (string key, string value) {
			Prefs.ints.Remove(key);
			Prefs.strings[key] = value;
		}

		public static void DeleteKey (string key) {
			Prefs.ints.Remove(key);
			Prefs.strings.Remove(key);
		}

		public static void Save () {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		/// <summary>
		/// Loads a text asset shipped as Resources/PATH.txt beside the program.
		/// </summary>
		public static T Load<T> (string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if(!File.Exists(file)) return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}

	public class AndroidJavaObject : IDisposable {
		protected string className;

		public AndroidJavaObject (string className) {
			this.className = className;
		}

		public void Dispose () {
		}

		public override string ToString () {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base(className) {
		}

		public T GetStatic<T> (string fieldName) where T : AndroidJavaObject {
			return (T)new AndroidJavaObject(fieldName);
		}

		public void CallStatic (string methodName, params object[] args) {
			List<string> shown = new List<string>();
			foreach(object arg in args) shown.Add(arg == null ? "null" : arg is string ? "\"" + arg + "\"" : arg.ToString());
			Engine.Print("plugin " + className + "." + methodName + "(" + string.Join(", ", shown) + ")");
		}
	}
}
