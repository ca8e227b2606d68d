/*
 * Static bridge to a native Java class through AndroidJavaClass: most methods log a line and
 * forward their arguments to a static Java method. getJavaClass creates that class once, calls its
 * initialize method with the current activity and caches it in SharedClass, so whichever method
 * runs first also performs the initialization. The two banner methods wrap the returned Java
 * object in an AdViewPromise. setDebugMode only logs, and deleteInstallId does nothing.
 */
using UnityEngine;

public class OmotePlugin : MonoBehaviour
{
	public const string LTV_PARAM_SKU = "LTV_PARAM_SKU";
	public const string LTV_PARAM_PRICE = "LTV_PARAM_PRICE";
	public const string LTV_PARAM_QUANTITY = "LTV_PARAM_QUANTITY";
	public const string LTV_PARAM_CURRENCY = "LTV_PARAM_CURRENCY";

	#region public method

	public static void setDebugMode(bool isDebuggable)
	{
		Debug.Log ("setDebugMode() called.");
		// NOP on Android.
	}

	public static void SendConversion(string appViewerId)
	{
		Debug.Log ("SendConversion() called: appViewerId = " + appViewerId);
		getJavaClass().CallStatic("sendConversion", appViewerId);
	}

	public static void SendSession()
	{
		Debug.Log ("SendSession() called.");
		getJavaClass().CallStatic("sendSession");
	}

	public static void SendLtv(int cvPoint)
	{
		Debug.Log ("SendLtv() called.");
		getJavaClass().CallStatic("sendLtv", cvPoint);
	}

	public static void AddParameter(string key, string value)
	{
		getJavaClass().CallStatic("addParameter", key, value);
	}

	public static void SendEvent(int eventId, string action, string label,
	                             string order_id, string sku, string item_name,
	                             double price, int quantity, string currency)
	{
		Debug.Log ("SendEvent() called.");
		getJavaClass().CallStatic("sendEvent", eventId, action, label,
		                          order_id, sku, item_name, price, quantity, currency);
	}

	#region ad banner

	public static int getAdHeight()
	{
		int devicePixelHeight = getJavaClass().CallStatic<int>("getAdHeight");
		return devicePixelHeight;
	}

	/// <summary>
	/// Every call makes a new Java object; callers keep the returned AdViewPromise so they can call
	/// remove on that same object later.
	/// </summary>
	public static AdViewPromise ShowAd(string type, string position, int showId, int sizeType)
	{
		AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic< AndroidJavaObject >("currentActivity");
		AndroidJavaObject javaPromise = getJavaClass ().CallStatic<AndroidJavaObject>("showAd", activity, type, position ,showId, sizeType);
		return new AdViewPromise (javaPromise);
	}
	public static AdViewPromise ShowAdAutoSize(string type, string position, int showId = 1, int sizeType = 1)
	{
		AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic< AndroidJavaObject >("currentActivity");
		AndroidJavaObject javaPromise = getJavaClass ().CallStatic<AndroidJavaObject>("showAdAutoSize", activity, type, position ,showId, sizeType);
		return new AdViewPromise (javaPromise);
	}

	#endregion	// ad banner
	
	public static string getInstallId()
	{
		return getJavaClass().CallStatic<string>("getInstallId");
	}
	
	public static void deleteInstallId()
	{
		// NOP on Android.
	}
	
	public static void DeleteAppViewerId()
	{
		getJavaClass().CallStatic("deleteAppViewerId");
	}

	private static AndroidJavaClass SharedClass;

	/// <summary>
	/// SharedClass is null only before the first call; later calls reuse it and skip initialize.
	/// </summary>
	private static AndroidJavaClass getJavaClass()
	{
		if (SharedClass == null) {
			// 初期化
			SharedClass = new AndroidJavaClass ("jp.cygames.omotenashiunity.wrapper.OmotenashiUnity");
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic< AndroidJavaObject >("currentActivity");
			SharedClass.CallStatic ("initialize", activity);
		}
		return SharedClass;
	}
	



	#endregion	// public method
}

#region AdViewPromise class

/// <summary>
/// Holds the Java object returned by showAd or showAdAutoSize.
/// </summary>
public class AdViewPromise
{
	// Android ネイティブのobject への参照
	private AndroidJavaObject promise = null;
	public AdViewPromise(AndroidJavaObject promise)
	{
		this.promise = promise;
	}
	/// <summary>
	/// The reference is kept after remove, so calling it again forwards remove to Java again; only
	/// a null reference makes it return early.
	/// </summary>
	public void remove()
	{
		if (promise == null) {
			return;
		}
		promise.Call ("remove");
	}
}

#endregion // AdViewPromise class
