// Stand-in for the Unity 4 player loop: scene objects, lifecycle messages, coroutines, cloning, destroying
// and level loading. The host (host/) drives it: it builds scenes inside Engine.Build and calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int building;
		static string pendingLevel;

		/// <summary>Builds the scene of that name (called at the end of the frame that asked for it).</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Where Debug.Log lines go.</summary>
		public static Action<string> LogSink = Console.WriteLine;

		public static int frameCount { get; private set; }

		public static float time { get; private set; }

		public static float realtime { get; private set; }

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>A fresh player: no objects, prefabs or coroutines, time and randomness from the start.
		/// As when Unity quits, the open scene's objects are destroyed before the kept ones.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.OrderBy(g => g.transform.root.gameObject.keep).ToArray()) DestroyNow(go);
			objects.Clear();
			prefabs.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			frameCount = 0;
			time = realtime = 0;
			Time.timeScale = 1;
			// Every session starts the random generator from seed 1, where a Unity player gets a
			// different seed on each launch.
			Random.seed = 1;
			Input.EndFrame();
			PlayerPrefs.Forget();
			GoogleGamesBinding.signedIn = false;
		}

		internal static GameObject[] Live()
		{
			objects.RemoveAll(g => g.destroyed);
			return objects.Where(g => !g.isPrefab).ToArray();
		}

		/// <summary>Every live component of that type in the scene (of one object when given), active or not, oldest first.</summary>
		public static List<T> All<T>(GameObject of = null) where T : Component
		{
			return (of == null ? Live() : new[] { of }).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
		}

		/// <summary>Runs the builder with Awake held back, as Unity deserialises a whole scene before waking it.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject go in Live()) AwakeTree(go);
		}

		/// <summary>Makes an object (built inside Build) the template that Resources.Load(path) answers.</summary>
		public static void RegisterPrefab(string path, GameObject template)
		{
			SetPrefab(template.transform, true);
			prefabs[path] = template;
		}

		static void SetPrefab(Transform t, bool value)
		{
			t.gameObject.isPrefab = value;
			foreach (Transform c in t.children) SetPrefab(c, value);
		}

		internal static GameObject Prefab(string path)
		{
			GameObject go;
			return prefabs.TryGetValue(path, out go) ? go : null;
		}

		public static void LoadLevel(string name)
		{
			pendingLevel = name;
			if (SceneBuilder == null) Debug.Log("LoadLevel " + name);
		}

		/// <summary>Replaces the scene now: every object that is not kept is destroyed, then the named scene is built.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in Live())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			GUI.drawn.Clear();
			Build(() => SceneBuilder?.Invoke(name));
		}

		/// <summary>One frame: Start, Update, coroutines, 2D triggers, OnGUI, then destroys and level loads.</summary>
		public static void Frame()
		{
			// No FixedUpdate or LateUpdate is ever sent, and OnGUI runs once a frame, where Unity
			// calls it at least once for each event, layout and repaint included.
			frameCount++;
			Broadcast(mb => mb.awoken && !mb.started, mb =>
			{
				mb.started = true;
				if (Call(mb, "Start", null, true) is IEnumerator e) mb.StartCoroutine(e);
			});
			Broadcast(mb => mb.started, mb => Call(mb, "Update", null, true));
			foreach (Coroutine co in coroutines.ToArray()) Resume(co);
			coroutines.RemoveAll(c => c.done);
			Physics2D.Simulate();
			GUI.drawn.Clear();
			Broadcast(mb => mb.started, mb => Call(mb, "OnGUI", null, true));
			EndOfFrame();
			time += Time.deltaTime;
			realtime += 1f / 60f;
			Input.EndFrame();
		}

		static void Broadcast(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
		{
			foreach (GameObject go in Live())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && go.activeInHierarchy && when(mb)) act(mb);
			}
		}

		/// <summary>Sends a message to every component of every active object (e.g. OnApplicationPause).</summary>
		public static void BroadcastAll(string message, object value)
		{
			Broadcast(mb => mb.awoken, mb => Call(mb, message, value, false));
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingLevel != null && SceneBuilder != null) LoadScene(pendingLevel);
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		/// <summary>
		/// Only OnDestroy is sent here, where Unity first sends OnDisable to an enabled behaviour
		/// on an active object before destroying it.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (!(c is Transform)) DestroyNow(c);
				go.transform.SetParent(null, false);
				go.transform.destroyed = true;
				go.destroyed = true;
				return;
			}
			Component comp = (Component)obj;
			if (comp is Transform) return;
			if (comp is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				if (mb.awoken) Call(mb, "OnDestroy", null, true);
			}
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
		}

		internal static void Awake(Component c)
		{
			if (building > 0 || !(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake", null, true);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner.gameObject == (object)go || IsChildOf(co.owner.transform, go.transform)) co.done = true;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)mb) co.done = true;
		}

		static bool IsChildOf(Transform t, Transform ancestor)
		{
			for (Transform p = t; p != null; p = p.parent)
				if (p == (object)ancestor) return true;
			return false;
		}

		internal static void Step(Coroutine co)
		{
			co.lastFrame = frameCount;
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(ex); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				co.waitFor = e.Current;
				if (co.waitFor is WaitForSeconds w) co.resumeAt = time + w.seconds;
				return;
			}
			co.done = true;
		}

		static void Resume(Coroutine co)
		{
			if (co.done || co.lastFrame == frameCount) return;
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			object w = co.waitFor;
			if (w is WaitForSeconds && time + Time.deltaTime < co.resumeAt) return;
			if (w is WWW www && !www.isDone) return;
			if (w is Coroutine other && !other.done) return;
			Step(co);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Calls a method by name on a component as Unity's messages do; true when it had one.</summary>
		public static bool Invoke(Component target, string name, object value, bool noArg)
		{
			if (Find(target.GetType(), name).Length == 0) return false;
			Call(target, name, value, noArg);
			return true;
		}

		static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name), out found))
			{
				found = new MethodInfo[0];
				for (Type t = type; t != null && found.Length == 0; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				methods[(type, name)] = found;
			}
			return found;
		}

		internal static object Call(Component target, string name, object value, bool noArg)
		{
			MethodInfo[] found = Find(target.GetType(), name);
			if (found.Length == 0) return null;
			MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == (noArg ? 0 : 1)) ?? found[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { ps[0].ParameterType.IsValueType && value == null ? Activator.CreateInstance(ps[0].ParameterType) : value };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
		}

		internal static void Report(Exception ex)
		{
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + string.Join("\n", (ex.StackTrace ?? "").Split('\n').Take(4)));
		}

		// ---- Instantiate: a deep copy of the hierarchy whose references inside it point at the copies ----

		internal static Object Clone(Object original)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy;
			building++;
			try
			{
				copy = CopyTree(source.transform, map).gameObject;
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			finally { building--; }
			AwakeTree(copy);
			return (Object)map[original];
		}

		static Transform CopyTree(Transform t, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(t.gameObject.name) { active = t.gameObject.active, layer = t.gameObject.layer, tag = t.gameObject.tag };
			map[t.gameObject] = go;
			map[t] = go.transform;
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			foreach (Component c in t.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in t.children)
				if (!child.destroyed) CopyTree(child, map).SetParent(go.transform, false);
			return go.transform;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || t.Assembly == engineAssembly || f.IsDefined(typeof(SerializeField))))
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = CopyValue(f.GetValue(from), map);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static readonly object Skip = new object();

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object item = CopyValue(a.GetValue(i), map);
					if (item == Skip) return Skip;
					na.SetValue(item, i);
				}
				return na;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object copy = CopyValue(item, map);
					if (copy == Skip) return Skip;
					list.Add(copy);
				}
				return list;
			}
			if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable) && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}

		/// <summary>As Unity's serializer does, public arrays, lists and serializable classes are never null.</summary>
		internal static void FillSerialized(object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null || !f.IsPublic) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
					&& !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(target, Activator.CreateInstance(t));
			}
		}
	}
}
