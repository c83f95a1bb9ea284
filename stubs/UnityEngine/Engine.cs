// Stand-in for the Unity engine's frame loop and its static services (Time, Screen, Input,
// Application, Debug, PlayerPrefs, Resources, WWW, WaitForSeconds). The host drives it through the
// internal Engine class: it builds a scene, then runs frames of 1/30 s of real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static TextWriter output = Console.Out;
		internal static string[] sceneNames = new string[0];
		internal static Action<string> sceneBuilder;
		internal static string pendingScene;
		internal static bool quit;
		internal const float FrameTime = 1f / 30f;
		const float PhysicsStep = 0.02f;
		static float physicsTime;

		internal static void Print(string kind, string text) { output.WriteLine(kind + ": " + text); }

		/// <summary>As the engine does, a script's exception is logged and the frame goes on.</summary>
		internal static void Report(Exception e, string where)
		{
			Print("log", "Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
		}

		/// <summary>Drops every object and loads a scene: the host builds it, then Awake and OnEnable run.</summary>
		internal static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) go.DestroyNow();
			objects.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			Print("scene", name);
			sceneBuilder(name);
			foreach (GameObject go in objects.ToArray()) go.awoken = true;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray()) { c.Call("Awake", new object[0]); c.awakeDone = true; }
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) b.Refresh();
			}
		}

		internal static void Wake(Component c)
		{
			c.Call("Awake", new object[0]);
			c.awakeDone = true;
			if (c is Behaviour b) b.Refresh();
		}

		static IEnumerable<Behaviour> Live()
		{
			return objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>().ToArray())
				.Where(b => b.live);
		}

		/// <summary>One frame: Start, physics steps, Update, coroutines, LateUpdate, OnGUI, destroys.</summary>
		internal static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;
			foreach (Behaviour b in Live())
				if (!b.started) { b.started = true; b.Call("Start", new object[0]); }
			physicsTime += Time.deltaTime;
			while (physicsTime >= PhysicsStep)
			{
				physicsTime -= PhysicsStep;
				Physics.Step(PhysicsStep);
			}
			foreach (Behaviour b in Live()) if (b.started) b.Call("Update", new object[0]);
			foreach (MonoBehaviour m in objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()))
				foreach (Coroutine c in m.coroutines.ToArray()) c.Resume();
			foreach (Behaviour b in Live()) if (b.started) b.Call("LateUpdate", new object[0]);
			GUI.BeginFrame();
			foreach (Behaviour b in Live())
				if (b.started && b.HasMessage("OnGUI")) { GUI.BeginCall(); b.Call("OnGUI", new object[0]); }
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); d.Key.DestroyNow(); }
			if (pendingScene != null) LoadScene(pendingScene);
		}

		internal static void Quit()
		{
			if (quit) return;
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) c.Call("OnApplicationQuit", new object[0]);
			quit = true;
			Print("log", "Application.Quit");
		}

		/// <summary>A fresh start: no objects, clocks at zero, the random source seeded.</summary>
		internal static void Reset(string dataPath, int seed)
		{
			objects.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			quit = false;
			physicsTime = 0;
			Time.time = Time.realtimeSinceStartup = Time.levelLoadTime = 0;
			Time.timeScale = 1;
			Random.source = new System.Random(seed);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
			Input.Reset();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 here. Unity reports the real display or window size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Input
	{
		static bool down, held, up;
		static Vector3 position;

		public static Vector3 mousePosition { get { return position; } }
		/// <summary>
		/// Only button 0 can ever read as pressed here. Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		/// <summary>
		/// Does nothing here. In Unity, all axes and buttons read as zero for the rest of the
		/// frame.
		/// </summary>
		public static void ResetInputAxes() { }

		/// <summary>Sets the finger for the next frame; x and y are GUI pixels from the top-left.</summary>
		internal static void Set(float x, float y, bool isDown, bool isHeld, bool isUp)
		{
			position = new Vector3(x, Screen.height - y, 0);
			down = isDown; held = isHeld; up = isUp;
		}
		internal static void Move(float x, float y) { position = new Vector3(x, Screen.height - y, 0); }
		internal static bool IsUp { get { return up; } }
		internal static bool IsHeld { get { return held; } }
		internal static void EndFrame() { down = false; up = false; }
		internal static void Reset() { down = held = up = false; position = Vector3.zero; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor, Android }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; internal set; } = "";
		public static string absoluteURL { get { return ""; } }
		/// <summary>
		/// Fixed here. Unity reports the device's actual network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// Always Android here, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void LoadLevel(int index) { Engine.pendingScene = Engine.sceneNames[index]; }
		public static void Quit() { Engine.Quit(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log", message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Draws nothing here. Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The engine's download: this machine has no network, so it is done at once with no bytes.</summary>
	public class WWW : IEnumerator
	{
		readonly string url;
		public WWW(string url) { this.url = url; }
		public bool isDone { get { return true; } }
		internal string error { get { return "no network: " + url; } }
		public void LoadImageIntoTexture(Texture2D tex) { }
		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return false; }
		void IEnumerator.Reset() { }
	}

	/// <summary>A real key-value store, written to a file under Application.persistentDataPath at every change.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				string key = Unescape(p[1]), v = Unescape(p[2]);
				values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
				Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		static void Set(string key, object value) { values[key] = value; Save(); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	/// <summary>Blank placeholders for the art listed in Resources/placeholders.txt; null for anything else.</summary>
	public static class Resources
	{
		internal static string listPath = Path.Combine(AppContext.BaseDirectory, "Resources", "placeholders.txt");
		static Dictionary<string, string[]> list;

		static Dictionary<string, string[]> List()
		{
			if (list != null) return list;
			list = new Dictionary<string, string[]>();
			foreach (string line in File.ReadAllLines(listPath))
			{
				string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length >= 2 && !p[0].StartsWith("#")) list[p[0]] = p;
			}
			return list;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (path == null || !List().TryGetValue(path, out string[] p)) return null;
			Object asset;
			switch (p[1])
			{
				case "Texture2D": asset = new Texture2D(int.Parse(p[2]), int.Parse(p[3])); break;
				case "Mesh": asset = new Mesh(); break;
				case "Material": asset = new Material(); break;
				default: return null;
			}
			asset.name = path;
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Does nothing here. Unity frees assets that nothing references any more.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
