// Stand-in for the Unity engine's player loop and scene loading, with the engine services that the game's
// scripts call (Time, Input, Screen, Application, Debug, PlayerPrefs, JsonUtility, Resources). Engine is
// the stand-in's own driver: the start and the tests run frames with it, and a scene is built in code by
// Engine.buildScene when it loads. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { public Object owner; public string name; public double due; public Action action; }

		/// <summary>The live objects of the loaded scenes, in the order they were made.</summary>
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>Builds the named scene's objects; set by the start.</summary>
		public static Action<string> buildScene;

		internal static List<Timer> timers = new List<Timer>();
		internal static List<string> scenes = new List<string>();
		internal static List<(string name, bool additive)> loads = new List<(string, bool)>();
		internal static string activeScene;
		static List<Component> awakeAfterLoad;
		static double time;

		public static void Reset()
		{
			objects.ToList().ForEach(o => Object.Destroy(o));
			timers.Clear();
			loads.Clear();
			scenes.Clear();
			activeScene = null;
			time = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
		}

		/// <summary>A prefab is kept out of the scene: it runs nothing, and Instantiate copies it in.</summary>
		public static void MakePrefab(GameObject go) => objects.Remove(go);

		/// <summary>One frame: pending scene loads, Start, Update, then the invokes, coroutines and delayed destroys that are due.</summary>
		public static void Frame(float seconds)
		{
			LoadScenes();
			foreach (MonoBehaviour b in Behaviours().Where(b => b && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) {
				if (b && b.enabled) {
					Call(b, "Update");
				}
			}
			foreach (Timer t in timers.Where(t => t.due <= time + 1e-6).ToList()) {
				if (timers.Remove(t) && ((object)t.owner == null || t.owner)) {
					t.action();
				}
			}
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

		// The scenes asked for since the last frame are built first, then their scripts wake, so that
		// an Awake finds the objects of every scene loaded with it.
		static void LoadScenes()
		{
			if (loads.Count == 0) {
				return;
			}
			List<(string name, bool additive)> now = loads.ToList();
			loads.Clear();
			awakeAfterLoad = new List<Component>();
			foreach ((string name, bool additive) in now) {
				if (!additive) {
					objects.Where(o => !o.persistent && o.transform.parent == null).ToList().ForEach(o => Object.Destroy(o));
					activeScene = name;
				}
				if (!scenes.Contains(name)) {
					scenes.Add(name);
				}
				buildScene(name);
			}
			List<Component> woken = awakeAfterLoad;
			awakeAfterLoad = null;
			woken.Where(c => c && objects.Contains(c.gameObject)).ToList().ForEach(c => Call(c, "Awake"));
		}

		internal static void Awake(Component c)
		{
			if (awakeAfterLoad != null) {
				awakeAfterLoad.Add(c);
			} else {
				Call(c, "Awake");
			}
		}

		internal static void Schedule(Object owner, string name, double delay, Action action)
		{
			timers.Add(new Timer { owner = owner, name = name, due = time + delay, action = action });
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner && routine.MoveNext()) {
				Schedule(owner, null, routine.Current is WaitForSeconds w ? w.seconds : 0, () => Resume(owner, routine));
			}
		}

		/// <summary>The script's own method of that name, the most derived first, of any access.</summary>
		internal static MethodInfo Method(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
				if (m != null) {
					return m;
				}
			}
			return null;
		}

		internal static void Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) {
				Invoke(m, c, null);
			}
		}

		internal static void Invoke(MethodInfo m, object target, object[] args)
		{
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, Android }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TankGame")).FullName;

		public static RuntimePlatform platform => RuntimePlatform.Android;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept in PlayerPrefs.json under the persistent data path.</summary>
	public static class PlayerPrefs
	{
		static string FileName => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, int> Read() => File.Exists(FileName) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FileName)) : new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllText(FileName, JsonSerializer.Serialize(prefs));
		}
	}

	/// <summary>The public fields of an object, through System.Text.Json.</summary>
	public static class JsonUtility
	{
		static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Instance | BindingFlags.Public);

		public static string ToJson(object obj) => JsonSerializer.Serialize(Fields(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj)));

		public static T FromJson<T>(string json)
		{
			object obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				foreach (FieldInfo f in Fields(typeof(T))) {
					if (doc.RootElement.TryGetProperty(f.Name, out JsonElement value)) {
						f.SetValue(obj, value.Deserialize(f.FieldType));
					}
				}
			}
			return (T)obj;
		}
	}

	/// <summary>The game ships no prefabs or art here, so nothing is found.</summary>
	public static class Resources
	{
		public static Object Load(string path) => null;
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	/// <summary>A scene loads at the next frame. Build indices are given in the order scenes are first loaded.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.loads.Add((sceneName, mode == LoadSceneMode.Additive));

		public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.scenes[sceneBuildIndex]);

		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene, buildIndex = Engine.scenes.IndexOf(Engine.activeScene) };
	}
}
