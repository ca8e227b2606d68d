// Stand-in for NGUI 3 (global namespace): widgets that keep their state, buttons and EventDelegate calling
// their target by reflection, UIInput, tweens, UIPlayTween, UIGrid, UIScrollView, NGUITools.AddChild.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;
		public Type expectedType = typeof(void);

		/// <summary>The argument passed: obj, or the named field of obj. An object that is no Unity Object is kept in objValue.</summary>
		public object value
		{
			get { return objValue ?? (object)obj; }
			set { objValue = value; }
		}

		[NonSerialized] internal object objValue;
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mParameters = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mParameters = null; }
	}

	MethodInfo Method
	{
		get
		{
			if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
			return mTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == mMethodName);
		}
	}

	/// <summary>One slot a parameter of the target method, built on first use.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null || mParameters.Length == 0)
			{
				MethodInfo m = Method;
				mParameters = m == null ? new Parameter[0] : m.GetParameters().Select(p => new Parameter { expectedType = p.ParameterType }).ToArray();
			}
			return mParameters;
		}
	}

	public bool isValid { get { return Method != null; } }

	public bool Execute()
	{
		MethodInfo m = Method;
		if (m == null) return false;
		object[] args = parameters.Select(p => p.value is Object o && !o ? null : p.value).ToArray();
		try { m.Invoke(mTarget, args.Length == 0 ? null : args); }
		catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException); }
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
	{
		// Contains compares references here because EventDelegate does not override Equals, so two
		// delegates with the same target and method name are both added. NGUI's EventDelegate
		// compares target and method, so its Add keeps only one.
		if (!list.Contains(ev)) list.Add(ev);
		return ev;
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}

public static class NGUITools
{
	/// <summary>Instantiates the prefab under parent with a zero local position and unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public class UIRect : MonoBehaviour
{
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 1280;
}

public class UICamera : MonoBehaviour { }

public class UIPanel : UIRect
{
	public int depth { get; set; }
}

public class UIWidget : UIRect
{
	public int width = 100;
	public int height = 100;
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Color gradientTop { get; set; } = Color.white;

	public Color gradientBottom { get; set; } = Color.white;

	public Color effectColor { get; set; }
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

	/// <summary>
	/// Empty in this stub. NGUI's ForceUpdate redraws the bar's widgets for the current value at
	/// once.
	/// </summary>
	public void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

public class UIButtonColor : MonoBehaviour
{
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public Color disabledColor = Color.gray;
	public float duration = 0.2f;
	[SerializeField] Color mDefaultColor = Color.white;

	public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] bool mEnabled = true;

	/// <summary>As NGUI's: answers from the button's collider when it has one.</summary>
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : mEnabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else mEnabled = value; }
	}

	public string normalSprite { get; set; }

	/// <summary>A click runs the onClick delegates while the button is enabled.</summary>
	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";

	/// <summary>Typing sets the value and the label's text, then runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
			// onChange runs on every assignment here, even when the new value equals the old one.
			// NGUI's UIInput runs it only when the value changes.
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform target) { centeredObject = target == null ? null : target.gameObject; }
}

/// <summary>Lays out the active children in name order, maxPerLine to a row (0: one row).</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	public int maxPerLine;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf && !c.destroyed).OrderBy(c => c.gameObject.name, StringComparer.Ordinal))
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0);
			i++;
		}
	}
}

/// <summary>Moves from its start to its end over duration (unscaled time) while enabled, then runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] float factor;
	[SerializeField] bool forward = true;

	protected abstract void OnUpdate(float f);

	void Update()
	{
		// Progress grows by a fixed 1/60 second per Update call, not by elapsed time as in NGUI,
		// which uses the frame's delta. With duration 0.5, each call adds 1/30, so a Once tween
		// reaches 1 at about the 30th call.
		factor += (forward ? 1 : -1) * (duration > 0 ? 1f / 60f / duration : 1);
		if (style != Style.Once && (factor > 1 || factor < 0))
		{
			if (style == Style.Loop) factor -= Mathf.FloorToInt(factor);
			else { factor = factor > 1 ? 2 - factor : -factor; forward = !forward; }
			OnUpdate(factor);
			return;
		}
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor);
		if (factor == (forward ? 1 : 0))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Play() { Play(true); }

	public void Play(bool playForward)
	{
		forward = playForward;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = forward ? 0 : 1;
		OnUpdate(factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

/// <summary>Plays the tweens of tweenGroup on tweenTarget (itself when unset) and its children.</summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;

	public void Play(bool forward)
	{
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		// Tweens on every descendant of the target are played here. NGUI's UIPlayTween searches
		// children only when its includeChildren flag is set, and that flag is off by default.
		foreach (UITweener t in Tweeners(target.transform))
			if (t.tweenGroup == tweenGroup) t.Play(forward);
	}

	static IEnumerable<UITweener> Tweeners(Transform t)
	{
		foreach (UITweener tw in t.gameObject.components.OfType<UITweener>()) yield return tw;
		foreach (Transform c in t.children.ToArray())
			foreach (UITweener tw in Tweeners(c)) yield return tw;
	}
}
