// Stand-in for the Android device behind Unity's AndroidJavaClass/AndroidJavaObject/AndroidJNI: small C#
// versions of the Java classes the game names. The root check answers AndroidJavaObject.rooted; the package manager
// lists a few installed packages; share intents log their extras; any other plug-in class (the ad and
// analytics SDK, the share extension) logs each call, and an object it returns logs its own calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }

		public static int PushLocalFrame(int capacity) { return 0; }

		public static IntPtr PopLocalFrame(IntPtr result) { return result; }
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The device: whether it is rooted, and the packages installed on it.</summary>
		public static bool rooted;
		public static string[] installedPackages = { "com.android.settings", "com.android.chrome", "com.twitter.android" };

		internal readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		readonly List<object> items = new List<object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (className == "java.io.File") fields["path"] = args[0];
		}

		public void Call(string methodName, params object[] args) { Dispatch(methodName, args, false); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Return<ReturnType>(Dispatch(methodName, args, false)); }

		public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, args, true); }

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Return<ReturnType>(Dispatch(methodName, args, true)); }

		public FieldType Get<FieldType>(string fieldName) { return Return<FieldType>(fields.TryGetValue(fieldName, out object v) ? v : null); }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return Return<FieldType>(new AndroidJavaObject("android.app.Activity"));
			return Get<FieldType>(fieldName);
		}

		static T Return<T>(object v)
		{
			if (v is T t) return t;
			if (typeof(T) == typeof(string)) return (T)(object)(v == null ? null : v.ToString());
			if (typeof(T) == typeof(AndroidJavaObject) && v == null) return default(T);
			return default(T);
		}

		object Dispatch(string method, object[] args, bool isStatic)
		{
			switch (className + "." + method)
			{
				case "jp.sydabex.rootcheck.RootCheck.getIsRootDevice": return rooted ? "true" : "false";
				case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getInstalledApplications":
					AndroidJavaObject list = new AndroidJavaObject("java.util.List");
					foreach (string p in installedPackages)
					{
						AndroidJavaObject info = new AndroidJavaObject("android.content.pm.ApplicationInfo");
						info.fields["packageName"] = p;
						list.items.Add(info);
					}
					return list;
				case "java.util.List.size": return items.Count;
				case "java.util.List.get": return items[(int)args[0]];
				case "android.net.Uri.fromFile": return new AndroidJavaObject("android.net.Uri") { fields = { { "path", ((AndroidJavaObject)args[0]).fields["path"] } } };
				case "android.content.Intent.setAction":
				case "android.content.Intent.setPackage":
				case "android.content.Intent.setType":
					fields[method.Substring(3).ToLowerInvariant()] = args[0];
					return this;
				case "android.content.Intent.putExtra":
					fields[(string)args[0]] = args[1];
					return this;
				case "android.content.Intent.createChooser":
					AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent");
					foreach (KeyValuePair<string, object> f in ((AndroidJavaObject)args[0]).fields) chooser.fields[f.Key] = f.Value;
					return chooser;
				case "android.app.Activity.startActivity":
					AndroidJavaObject intent = (AndroidJavaObject)args[0];
					Debug.Log("Android startActivity: " + string.Join(", ", intent.fields.Where(f => !(f.Value is AndroidJavaObject) || f.Key.EndsWith("STREAM"))
						.Select(f => f.Key + "=" + (f.Value is AndroidJavaObject o ? o.fields["path"] : f.Value))));
					return null;
			}
			// Any class and method not listed is only logged and answers null, or a new promise
			// object for methods starting with "show", where Unity would call the Java method.
			Debug.Log("Android plug-in: " + (className.EndsWith("$Promise") ? "promise." : "") + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
			return method.StartsWith("show") ? new AndroidJavaObject(className + "$Promise") : null;
		}

		/// <summary>
		/// Frees nothing; Unity's AndroidJavaObject.Dispose releases its reference to the Java
		/// object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
