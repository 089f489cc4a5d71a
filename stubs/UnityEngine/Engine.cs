// Stand-in for the Unity engine's frame loop and static services (Application, Time, Input, PlayerPrefs,
// QualitySettings). Engine is not Unity's API: it is the small loop the example and the tests drive, with
// Unity's order: Awake as an active object's component appears, Start before its first Update, then
// Update, Invoke and coroutines on scaled time, and a level load at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		/// <summary>Builds the named scene and gives its build index.</summary>
		public static Func<string, int> loader;
		/// <summary>While a scene is built, Awake waits for it to be whole and nothing is printed as shown or hidden.</summary>
		public static bool loading;
		public static bool quit;
		internal static string pendingLevel;
		internal static double clock;
		internal static readonly List<Routine> routines = new List<Routine>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string method;
			public double at;
			public float repeat;
		}

		/// <summary>Runs one frame of 1/30 s, scaled by Time.timeScale.</summary>
		public static void Frame () {
			Time.deltaTime = Time.timeScale / 30f;
			clock += Time.deltaTime;
			foreach (MonoBehaviour mb in Live(true).Where(mb => !mb.started)) {
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Live(true).Where(mb => mb.started)) Call(mb, "Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.owner.destroyed || (r.body != null && !r.owner.gameObject.activeInHierarchy)) routines.Remove(r);
				else if (clock >= r.at - 1e-6) {
					if (r.body != null) Step(r);
					else {
						if (!Call(r.owner, r.method)) Debug.LogError("Trying to Invoke method: " + r.owner.GetType() + "." + r.method + " couldn't be called.");
						if (r.repeat < 0) routines.Remove(r);
						else r.at += r.repeat;
					}
				}
			}
			keysDown.Clear();
			if (pendingLevel != null) Load();
		}

		/// <summary>The components of active objects, not destroyed, that have had Awake or not.</summary>
		static IEnumerable<MonoBehaviour> Live (bool awoken) {
			return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(mb => mb.awoken == awoken && !mb.destroyed);
		}

		/// <summary>Calls Awake on each component of an active object that has not had it.</summary>
		internal static void Awaken (bool whenLoading = false) {
			if (loading && !whenLoading) return;
			foreach (MonoBehaviour mb in Live(false)) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
		}

		internal static void Step (Routine r) {
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.at = clock + (wait == null ? 0 : wait.seconds);
			routines.Add(r);
		}

		/// <summary>Calls a method of that name with no or one parameter, private ones too; false if there is none.</summary>
		internal static bool Call (object target, string method, object value = null) {
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value is IConvertible ? Convert.ChangeType(value, ps[0].ParameterType, CultureInfo.InvariantCulture) : value };
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		static void Load () {
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.dontDestroy) Object.Destroy(go);
			}
			GameObject[] kept = objects.ToArray();
			Application.loadedLevelName = level;
			Debug.Log("Loaded scene " + level);
			loading = true;
			int index = loader(level);
			Awaken(true);
			loading = false;
			foreach (GameObject go in kept) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Application {
		public static string loadedLevelName = "";

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel (string name) {
			Engine.pendingLevel = name;
		}

		public static void Quit () {
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float time { get { return (float)Engine.clock; } }
		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		public static bool GetKeyDown (KeyCode key) {
			return Engine.keysDown.Contains(key);
		}
	}

	public enum KeyCode { Alpha1 = 49, Alpha2 = 50 }

	/// <summary>
	/// Kept in a plain text file, one "key=value" a line, named by the PLAYERPREFS environment variable
	/// (by default .playerprefs in the home folder). Every change is written at once.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;

		static string FilePath {
			get {
				return Environment.GetEnvironmentVariable("PLAYERPREFS")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
			}
		}

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int i = line.IndexOf('=');
							if (i > 0) prefs[line.Substring(0, i)] = line.Substring(i + 1);
						}
					}
				}
				return prefs;
			}
		}

		public static void SetString (string key, string value) {
			Prefs[key] = value;
			Save();
		}

		public static void SetInt (string key, int value) {
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value) {
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static string GetString (string key) {
			string value;
			return Prefs.TryGetValue(key, out value) ? value : "";
		}

		public static int GetInt (string key) {
			int value;
			int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static float GetFloat (string key) {
			float value;
			float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static void DeleteAll () {
			Prefs.Clear();
			Save();
		}

		public static void Save () {
			File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Six levels, 0 to 5; nothing is drawn here, so a level changes nothing but itself.</summary>
	public static class QualitySettings {
		static int level;

		public static void SetQualityLevel (int index) {
			level = index;
		}

		public static int GetQualityLevel () {
			return level;
		}

		public static void IncreaseLevel (bool applyExpensiveChanges) {
			if (level < 5) level++;
		}

		public static void DecreaseLevel (bool applyExpensiveChanges) {
			if (level > 0) level--;
		}
	}
}
