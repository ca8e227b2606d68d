// Builder helpers for the scenes the host writes in code: objects, components with their inspector
// values, and blank children for the object fields that a scene leaves unset.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Make
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>Adds the component, sets its inspector values, then gives each object field still unset a blank child named after it.</summary>
	public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		init?.Invoke(c);
		if (typeof(T).Assembly != typeof(Object).Assembly) Fill(c);
		return c;
	}

	public static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) as Object != null || !typeof(Object).IsAssignableFrom(t) || t.Assembly != typeof(Object).Assembly) continue;
			GameObject child = Obj(f.Name, c.gameObject);
			f.SetValue(c, t == typeof(GameObject) ? child : typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? child.AddComponent(t) : null);
		}
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		return Obj(name, parent).Add<UILabel>(l => l.text = text);
	}

	/// <summary>A button whose click sends eventName(value) to MenuManager, as the menus' buttons do.</summary>
	public static GameObject MenuButton(GameObject parent, string name, OnMenuListener._MenuEvent eventName, string value = "")
	{
		GameObject b = Obj(name, parent);
		b.Add<OnMenuListener>(m => { m.eventName = eventName; m.value = value; });
		return b;
	}

	/// <summary>A button whose onClick runs method on target.</summary>
	public static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		return Click(Obj(name, parent), target, method);
	}

	/// <summary>Makes the object a button whose onClick runs method on target.</summary>
	public static GameObject Click(GameObject go, MonoBehaviour target, string method)
	{
		go.Add<UIButton>(u => u.onClick.Add(new EventDelegate(target, method)));
		return go;
	}

	/// <summary>The main camera with the fade that ScreenManager draws.</summary>
	public static GameObject MainCamera()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.Add<Camera>();
		cam.Add<GUITexture>();
		cam.Add<ScreenManager>();
		return cam;
	}

	/// <summary>The object that holds the user's data and the server access across scenes, made once.</summary>
	public static void UserDataObject()
	{
		if (Engine.All<ShootUpUserData>().Count > 0) return;
		GameObject keep = Obj("ShootUpUserData");
		keep.Add<ShootUpUserData>();
		keep.Add<ShootUpAccessUtil>(a => a.serverUrl = Session.ServerUrl);
		keep.Add<NoneDestoryObject>();
	}
}
