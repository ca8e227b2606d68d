// Stand-in for Unity 4's player services: Debug, Time, Application, PlayerPrefs, Resources, Screen, Input,
// Camera, assets (placeholders: no pixels, no sound), renderers, audio, particles, GUI and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Always false here, while in Unity it is true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Engine.LogSink?.Invoke(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { Log("ERROR " + message); }
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1;

		/// <summary>
		/// The step is fixed at timeScale/60 per frame: 1/60 ≈ 0.0167 s at timeScale 1, and 0 while
		/// paused. Unity instead measures the real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }

		public static float time { get { return Engine.time; } }

		public static float realtimeSinceStartup { get { return Engine.realtime; } }
	}

	public enum RuntimePlatform { Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Settings of the host: the device's data folder and whether the network is up.</summary>
		public static string persistentDataFolder = Path.Combine(Path.GetTempPath(), "device");
		public static bool networkUp = true;

		public static string persistentDataPath { get { Directory.CreateDirectory(persistentDataFolder); return persistentDataFolder; } }

		/// <summary>The repository's Assets/ folder.</summary>
		public static string dataPath
		{
			get
			{
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
				return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}

		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static int targetFrameRate { get; set; } = 60;

		public static NetworkReachability internetReachability
		{
			get { return networkUp ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		/// <summary>
		/// Only logs the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>
		/// Only logs and the app keeps running, where Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (values == null || loadedFrom != file)
				{
					loadedFrom = file;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static void SetString(string key, string value) { Values[key] = "s" + value; }

		public static void SetInt(string key, int value) { Values[key] = "i" + value; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save() { File.WriteAllText(loadedFrom ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values)); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>A registered prefab, a TextAsset from Assets/Resources/, else a blank placeholder named after the path.</summary>
		static Object Load(string path, Type type)
		{
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null && (type == null || type == typeof(GameObject))) return prefab;
			string file = Directory.Exists(Path.Combine(Application.dataPath, "Resources"))
				? Directory.GetFiles(Path.Combine(Application.dataPath, "Resources"), "*", SearchOption.AllDirectories)
					.FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(Path.Combine(Application.dataPath, "Resources"), f), null).Replace('\\', '/') == path)
				: null;
			if (file != null && (type == null || type == typeof(TextAsset))) return new TextAsset(File.ReadAllText(file)) { name = path };
			// Where Unity gives null for a path with nothing at it, this stub makes a blank asset
			// named after the path. That is an AudioClip under Sound/, a Texture2D for other
			// untyped paths, or else the requested type. Only Prefab/ paths and GameObject or
			// TextAsset requests get null.
			if (type == null) type = path.StartsWith("Prefab/") ? null : path.StartsWith("Sound/") ? typeof(AudioClip) : typeof(Texture2D);
			if (type == null || type == typeof(GameObject) || type == typeof(TextAsset))
			{
				Debug.Log("Resources.Load: nothing at " + path);
				return null;
			}
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		Texture2D tex;

		public Texture2D texture { get { return tex ?? (tex = new Texture2D { name = name }); } }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0, unlike Unity's real clip duration. So isPlaying stays true after Play only
		/// within that same frame, unless loop is set.
		/// </summary>
		public float length { get { return 0; } }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;

		public Material material
		{
			get { return mat ?? (mat = new Material { name = name }); }
			set { mat = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	/// <summary>The speaker: Play logs the clip it starts.</summary>
	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1;

		public bool isPlaying
		{
			get { return playing && (loop || Engine.time - startedAt < (clip == null ? 0 : clip.length) || Engine.frameCount == playFrame); }
		}

		int playFrame = -1;

		public void Play()
		{
			playing = true;
			startedAt = Engine.time;
			playFrame = Engine.frameCount;
			Debug.Log("♪ " + (clip == null ? "(no clip)" : clip.name) + (loop ? " (loop)" : ""));
		}

		public void Pause() { playing = false; }

		public void Stop() { playing = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;

		public float startLifetime { get; set; } = 1;

		/// <summary>
		/// Emits nothing, where Unity spawns count particles.
		/// </summary>
		public void Emit(int count) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }

		public Texture texture { get; set; }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn here; a button is pressed in the one pass for which the host sets its text.</summary>
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		/// <summary>The text of the button that the host presses in the next OnGUI pass; null once that button has answered.</summary>
		public static string press;

		/// <summary>The texts of the buttons drawn in the last OnGUI pass of the open scene.</summary>
		public static readonly List<string> drawn = new List<string>();

		public static bool Button(Rect position, string text)
		{
			drawn.Add(text);
			if (text != press) return false;
			press = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }

		public static int height { get { return 1136; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Host Device"; } }

		public static string operatingSystem { get { return "Android OS 4.4 (host)"; } }
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Block", "HideBlock" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }

		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Set by the host for one frame: a touch (mouse button 0) at a screen point, or a key.</summary>
	public static class Input
	{
		static bool touching;
		static KeyCode key;

		public static Vector3 mousePosition { get; private set; }

		public static void Touch(Vector3 screenPoint)
		{
			mousePosition = screenPoint;
			touching = true;
		}

		public static void PressKey(KeyCode code) { key = code; }

		internal static void EndFrame()
		{
			touching = false;
			key = KeyCode.None;
		}

		public static bool GetKeyDown(KeyCode code) { return key == code; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && touching; }

		public static bool GetMouseButton(int button) { return button == 0 && touching; }

		public static int touchCount { get { return touching ? 1 : 0; } }

		/// <summary>
		/// Ignores index and always reports phase Began at the last touch point, whereas Unity
		/// tracks each finger's phase across frames.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { position = mousePosition, phase = TouchPhase.Began }; }
	}

	/// <summary>An orthographic camera: orthographicSize is half the screen's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		public static Camera main
		{
			get { return Engine.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public static Camera mainCamera { get { return main; } }

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Social
	{
		public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { }
}
