// The host plays Unity's part: it starts the server stand-in, builds each scene the game loads, runs the
// frames and turns typed commands into taps, typing, touches, keys and waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ShootUpServer;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class Session : IDisposable
{
	/// <summary>
	/// Each constructor sets this: the started server's address, or, when offline, the address of a
	/// loopback port that was freed a moment before.
	/// </summary>
	public static string ServerUrl = "";

	readonly GameServer server;
	/// <summary>
	/// Every line that reaches Engine.LogSink while this session is open, in order; Do hands back
	/// only the lines one command added.
	/// </summary>
	public readonly List<string> Log = new List<string>();
	/// <summary>
	/// An optional second receiver, called with each line right after it is added to Log.
	/// </summary>
	public Action<string> Echo;

	public Session(string deviceDir = "device", string serverDir = "server-data", bool maintenance = false, bool offline = false, bool rooted = false, string scene = "SplashScene")
	{
		// The previous session's objects are destroyed first, so lines their OnDestroy logs still
		// go to the old sink; only after that do the game's statics get their first values back
		// and the sink and scene builder point at this session.
		Engine.Reset();
		FreshStatics();
		Engine.LogSink = line => { Log.Add(line); Echo?.Invoke(line); };
		Engine.SceneBuilder = name => { UnityEngine.Debug.Log("== scene " + name); Scenes.Build(name); };
		// A relative device folder is resolved against the current directory once, here, so later
		// changes of directory do not move the saved data.
		Application.persistentDataFolder = System.IO.Path.GetFullPath(deviceDir);
		Application.networkUp = !offline;
		AndroidJavaObject.rooted = rooted;
		if (offline)
		{
			// A loopback port that nothing listens on: every request is refused, as with no network.
			System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			// Port 0 asks the system for any free port; the listener is stopped at once, so
			// nothing answers there, and server stays null, which Dispose allows for.
			free.Start();
			ServerUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}
		else
		{
			server = new GameServer(System.IO.Path.GetFullPath(serverDir), maintenance);
			ServerUrl = server.Start(0);
		}
		// Prefabs are registered before the first scene is loaded, so Resources.Load finds them
		// when that scene's Awake and Start run.
		Engine.Build(Scenes.RegisterPrefabs);
		Engine.LoadScene(scene);
		// One frame runs Start on the first scene before any command arrives.
		Engine.Frame();
	}

	/// <summary>
	/// These are taken once, on the first session, and every later session restores from them.
	/// </summary>
	static Dictionary<FieldInfo, object> firstValues;

	/// <summary>A new start of the app: the game's static fields hold their first values again.</summary>
	static void FreshStatics()
	{
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			// Open generic types and compiler-made types (their names hold '<') are skipped, as
			// are const and readonly fields, which cannot be set.
			foreach (Type t in typeof(InitManager).Assembly.GetTypes())
				if (!t.ContainsGenericParameters && !t.Name.Contains('<'))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
		}
		// Each value is copied again on restore, so a session that fills a list does not change
		// the stored first value.
		foreach (KeyValuePair<FieldInfo, object> first in firstValues) first.Key.SetValue(null, Copy(first.Value));
	}

	/// <summary>
	/// Arrays are cloned and lists and dictionaries are rebuilt through the constructor that takes
	/// a collection, so a static List&lt;int&gt; of {1, 2} comes back as a new list holding 1 and
	/// 2; elements are shared, and any other value is returned as the same reference.
	/// </summary>
	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		if (v is System.Collections.IList || v is System.Collections.IDictionary) return Activator.CreateInstance(v.GetType(), v);
		return v;
	}

	public void Dispose()
	{
		Engine.Reset();
		server?.Dispose();
	}

	/// <summary>Runs one command; answers the lines it logged (show's output among them).</summary>
	public string Do(string line)
	{
		int from = Log.Count;
		// A blank line runs nothing and answers an empty string.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 0) Run(words, line.Trim());
		return string.Join("\n", Log.Skip(from));
	}

	/// <summary>
	/// This goes through the sink, so the line lands in Log and Echo like any engine log.
	/// </summary>
	void Print(string text) { Engine.LogSink(text); }

	void Run(string[] w, string line)
	{
		switch (w[0])
		{
			case "tap":
				GameObject tapped = Target(w.Length > 1 ? w[1] : "");
				if (tapped == null) return;
				Collider collider = tapped.GetComponent<Collider>();
				// A disabled collider blocks the tap, but a frame still runs.
				if (collider != null && !collider.enabled) Print("? the tap hit nothing: the collider of " + tapped.name + " is off");
				else if (w.Length > 2) CallMethod(tapped, w[2]);
				else Click(tapped);
				Engine.Frame();
				break;
			case "type":
				GameObject field = Target(w.Length > 1 ? w[1] : "");
				UIInput input = field == null ? null : field.GetComponent<UIInput>();
				if (field != null && input == null) Print("? " + w[1] + " has no UIInput");
				if (input == null) return;
				// The text starts after the target word, found after the first space, so "type
				// Form/Name  Ann  Lee" sets "Ann  Lee" and keeps the double space that splitting
				// would drop.
				int start = line.IndexOf(w[1], line.IndexOf(' ')) + w[1].Length;
				input.value = line.Substring(start).Trim();
				Engine.Frame();
				break;
			case "touch":
				Vector3 point;
				// Two numbers are taken as a screen point; a first number that parses and a second
				// that does not makes float.Parse throw a FormatException.
				if (w.Length > 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) point = new Vector3(x, float.Parse(w[2], CultureInfo.InvariantCulture), 0);
				else
				{
					GameObject touched = Target(w.Length > 1 ? w[1] : "");
					if (touched == null) return;
					// An object is touched at its world position projected by the main camera, or
					// at the screen centre when there is none.
					point = Camera.main == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0) : Camera.main.WorldToScreenPoint(touched.transform.position);
				}
				Input.Touch(point);
				Engine.Frame();
				break;
			case "key":
				if (w.Length < 2 || w[1] != "escape") { Print("? key escape"); return; }
				Input.PressKey(KeyCode.Escape);
				Engine.Frame();
				break;
			case "app":
				if (w.Length < 2 || (w[1] != "pause" && w[1] != "resume")) { Print("? app pause | app resume"); return; }
				Engine.BroadcastAll("OnApplicationPause", w[1] == "pause");
				Engine.Frame();
				break;
			case "gui":
				// The text after "gui" is held for the frame's OnGUI pass; a value still set
				// afterwards is reported as no button with that text drawn.
				GUI.press = line.Substring(3).Trim();
				Engine.Frame();
				if (GUI.press != null) Print("? nothing was pressed: no button " + GUI.press + " was drawn");
				GUI.press = null;
				break;
			case "wait":
				float seconds = w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1;
				// One second is 60 frames, with at least one: "wait 0.5" runs 30, "wait 0" runs 1,
				// and "wait" alone runs 60.
				for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++) Engine.Frame();
				break;
			case "show":
				Print("scene " + Application.loadedLevelName);
				foreach (UILabel label in Labels()) Print(Path(label.transform) + " = " + label.text.Replace("\n", "\\n"));
				foreach (UIProgressBar bar in Engine.All<UIProgressBar>().Where(b => b.gameObject.activeInHierarchy)) Print(Path(bar.transform) + " = [" + bar.value.ToString("0.00", CultureInfo.InvariantCulture) + "]");
				foreach (Component c in Engine.All<Component>().Where(c => c.gameObject.activeInHierarchy))
				{
					string image = Image(c);
					if (image != null) Print(Path(c.transform) + " = " + image);
				}
				foreach (string button in GUI.drawn) Print("GUI/" + button);
				break;
			default:
				Print("? commands: tap <name or path> [Method] | type <name or path> <text> | touch <name or path> | touch <x> <y> | gui <button text> | key escape | app pause | app resume | wait <seconds> | show | quit");
				break;
		}
	}

	static IEnumerable<UILabel> Labels()
	{
		return Engine.All<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.enabled);
	}

	/// <summary>The name of the image that an enabled sprite or texture shows; null when none.</summary>
	static string Image(Component c)
	{
		return c switch
		{
			SpriteRenderer r when r.enabled && r.sprite => r.sprite.name,
			UI2DSprite s when s.enabled && s.sprite2D => s.sprite2D.name,
			UITexture t when t.enabled && t.mainTexture => t.mainTexture.name,
			UISprite u when u.enabled && !string.IsNullOrEmpty(u.spriteName) => u.spriteName,
			_ => null
		};
	}

	/// <summary>The active object whose path is that, ends with "/" + that, or whose name is that; the newest when several.</summary>
	GameObject Target(string nameOrPath)
	{
		// Engine.All lists the oldest first, so LastOrDefault picks the newest match, whether full
		// path, path suffix or bare name.
		GameObject found = Engine.All<Transform>()
			.Where(t => t.gameObject.activeInHierarchy && (Path(t) == nameOrPath || Path(t).EndsWith("/" + nameOrPath) || t.gameObject.name == nameOrPath))
			.Select(t => t.gameObject).LastOrDefault();
		if (found == null) Print("? no active object " + nameOrPath);
		return found;
	}

	static string Path(Transform t) { return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name; }

	/// <summary>An NGUI click: press, release, then OnClick to the object.</summary>
	void Click(GameObject go)
	{
		bool answered = false;
		// Only components on the object itself get these, not on its children; the press, release
		// and click come in that order, and only OnClick counts as answering.
		foreach (MonoBehaviour mb in Engine.All<MonoBehaviour>(go)) Engine.Invoke(mb, "OnPress", true, false);
		foreach (MonoBehaviour mb in Engine.All<MonoBehaviour>(go)) Engine.Invoke(mb, "OnPress", false, false);
		foreach (MonoBehaviour mb in Engine.All<MonoBehaviour>(go)) answered |= Engine.Invoke(mb, "OnClick", null, true);
		if (!answered) Print("? nothing on " + go.name + " answers a click");
	}

	/// <summary>Calls the method on the component of the object that has it, as a button's onClick delegate would.</summary>
	void CallMethod(GameObject go, string method)
	{
		// The search stops at the first component for which the delegate reports that it ran.
		foreach (MonoBehaviour mb in Engine.All<MonoBehaviour>(go))
			if (new EventDelegate(mb, method).Execute()) return;
		Print("? no " + method + " on " + go.name);
	}
}
