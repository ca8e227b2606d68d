// Stand-in for the iTween animation library: MoveTo, RotateTo, ShakePosition and ColorTo run over "time"
// seconds (scaled game time) as a component on the target, then send "oncomplete" and remove themselves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeOutQuad }

	public enum LoopType { none, loop, pingPong }

	public bool isRunning;

	string kind;
	Hashtable args;
	float elapsed, duration;
	Vector3 start, end;
	Color startColor;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }

	/// <summary>A new tween of a kind replaces the running one of that kind on the target.</summary>
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (Component old in target.components.ToArray())
			if (old is iTween t && t.kind == kind) Destroy(t);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		// Keys not read in this class, such as delay, are ignored, so a tween starts at once,
		// whereas real iTween first waits delay seconds.
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.isRunning = true;
		tween.Begin();
	}

	bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

	Vector3 Position { get { return Local ? transform.localPosition : transform.position; } set { if (Local) transform.localPosition = value; else transform.position = value; } }

	float Get(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Begin()
	{
		if (kind == "move")
		{
			start = Position;
			end = args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Get("x", start.x), Get("y", start.y), Get("z", start.z));
		}
		else if (kind == "rotate")
		{
			start = transform.eulerAngles;
			end = new Vector3(Get("x", start.x), Get("y", start.y), Get("z", start.z));
			end.z = start.z + ((end.z - start.z) % 360 + 540) % 360 - 180;
		}
		else if (kind == "shake") start = Position;
		else
		{
			Renderer r = GetComponent<Renderer>();
			startColor = r == null ? Color.white : r.material.color;
		}
	}

	float Ease(float t)
	{
		// With no easetype given, the curve here is easeOutQuad, while real iTween defaults to
		// easeOutExpo.
		object e = args.ContainsKey("easetype") ? args["easetype"] : EaseType.easeOutQuad;
		switch (e.ToString())
		{
			case "linear": return t;
			case "easeInCubic": return t * t * t;
			case "easeOutCubic": t -= 1; return t * t * t + 1;
			case "easeInOutCubic": return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
			default: return 1 - (1 - t) * (1 - t);
		}
	}

	void Update()
	{
		if (!isRunning) return;
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		bool pingPong = args.ContainsKey("looptype") && args["looptype"].ToString() == "pingPong";
		if (pingPong) t = 1 - Mathf.Abs(1 - elapsed / duration % 2);
		float e = Ease(t);
		if (kind == "move") Position = start + (end - start) * e;
		else if (kind == "rotate") transform.eulerAngles = start + (end - start) * e;
		else if (kind == "shake")
			Position = t >= 1 ? start : start + new Vector3(Get("x", 0) * UnityEngine.Random.Range(-1f, 1f), Get("y", 0) * UnityEngine.Random.Range(-1f, 1f), 0) * (1 - t);
		else
		{
			// Only a Renderer's material is tinted. Real iTween's ColorTo also drives a
			// GUITexture, GUIText or Light, which this stub leaves unchanged.
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material.color = Color.Lerp(startColor, new Color(Get("r", startColor.r), Get("g", startColor.g), Get("b", startColor.b), Get("a", startColor.a)), e);
		}
		if (t < 1 || pingPong) return;
		isRunning = false;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject to = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			foreach (Component c in to.components.ToArray())
				if (c is MonoBehaviour) Engine.Invoke(c, (string)args["oncomplete"], null, true);
		}
	}
}
