using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

//GooglePlusプラグイン用

public partial class SNSShare : MonoBehaviour {

	#region facebook
	private static AndroidJavaObject l_unityPlayer;
	private static AndroidJavaObject l_currentActivity;
	private Rect pos;
	
	void AwakeFacebook() {
	}
	
	public void FacebookShare( string link, string linkName, string linkCaption, string linkDesc ) {
	}
	
	public void FacebookShareWithImage( string link, string linkName, string linkCaption, string linkDesc, string filename ) {
	}
	#endregion
	
	#region GooglePlus
	void AwakeGooglePlus(){}
	
	private void PostGooglePlus(string strText, string strUrl){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            if (jc != null) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity") ) {
                    if ( jo != null ){
                        AndroidJavaClass gc = new AndroidJavaClass("jp.dortedor.GooglePlusExtension");
                        gc.CallStatic("GooglePlusShare", jo, strText, strUrl);
                        jo.Dispose();                
                    }
                }
            }
        }
	}
	
	private void PostGooglePlusWithImage(string strText, string strUrl, string strImage){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            if (jc != null) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity") ) {
                    if ( jo != null ){
                        AndroidJavaClass gc = new AndroidJavaClass("jp.dortedor.GooglePlusExtension");
                        gc.CallStatic("GooglePlusShare", jo, strText, strUrl, strImage);
                        jo.Dispose();                
                    }
                }
            }
        }
	}
	
	public void GooglePlusShare( string text, string url ){
	}

	public void GooglePlusShareWithImage( string text, string url, string filename ) {
	}
	#endregion
	
	#region LINE
	void AwakeLine() {
#if UNITY_ANDROID
		l_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		l_currentActivity = l_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
#elif UNITY_IPHONE	
#else
#endif
	}

	private static string lineUrl(string text, string url) {
		return "http://line.me/R/msg/text/?" + text + " " + url;
	}

#if UNITY_ANDROID
	void PostLineMessageOrImageAndroidNative(string text, string filename) {
        if (AndroidBinding.CheckInstalledPackage(l_currentActivity, "jp.naver.line.android")) {
            if(filename == null)
            {
                StartCoroutine( coPostLineMessageOrImageAndroidNative(text, null));
            }else{
                StartCoroutine( coPostLineMessageOrImageAndroidNative(null, filename) );
            }
        }
        else {
			Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(text));
        }
	}

    IEnumerator coPostLineMessageOrImageAndroidNative(string message, string imagePath )
    {
        yield return new WaitForSeconds(1);
       
        using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent")){
            intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            intent.Call<AndroidJavaObject>("setPackage", "jp.naver.line.android");

			if (message != null)
            {
                intent.Call<AndroidJavaObject>("setType", "text/plain");
                intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
            }
            else if (imagePath != null)
            {
                intent.Call<AndroidJavaObject>("setType", "image/png");
                AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject file = new AndroidJavaObject("java.io.File", imagePath);
                intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("fromFile", file));
            }
            else
            {
                yield break;
            }
            AndroidJavaObject chooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, "");
            chooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.EXTRA_INITIAL_INTENTS", intent);
            t_currentActivity.Call("startActivity", chooser);
        }
    }
#elif UNITY_IPHONE	
#else
#endif

	public void LineShare( string text, string url ) {
		string fulltext = text + " " + url;
		#if UNITY_ANDROID
		string shareUrl = null;
		PostLineMessageOrImageAndroidNative (fulltext, null);
		#elif UNITY_IPHONE	
		string shareUrl = LineManager.createLINEMessageURL( fulltext , 0, "");
		ProcessOpenURL( shareUrl );
		#else
		string shareUrl = lineUrl( fulltext, url );
		Application.OpenURL( shareUrl );
		#endif
		
		
	}

	public void LineShareOnlyImage( string filename ) {
		#if UNITY_ANDROID
		PostLineMessageOrImageAndroidNative( null, filename );
		#elif UNITY_IPHONE	
		LineManager.postLineMessageOrImage( filename, 0, "", 0);
		#else
		#endif
	}
	#endregion

	#region Twitter
	private static AndroidJavaObject t_unityPlayer;
	private static AndroidJavaObject t_currentActivity;
	private string image = "screenshot.png";

	void Awake() {
		AwakeTwitter();
		AwakeLine();
		AwakeGooglePlus();
		AwakeFacebook();
		pos.x = 0;
		pos.y = 0;
		pos.width = 1;
		pos.height = 1;
	}

	void Start() {
	}
	
	void AwakeTwitter() {
#if UNITY_ANDROID
		t_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		t_currentActivity = t_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
#elif UNITY_IPHONE	
#else
#endif
	}

	private static string twitterUrl(string text, string url, string tags) {
		return "http://twitter.com/intent/tweet?text=" + text + "&url=" + url + "&hashtags=" + tags;
	}

#if UNITY_ANDROID
	private void PostTweetWithImageAndroidNative(string text, string filename) {
		
        if (string.IsNullOrEmpty(text) || text.Length > 140) {
            Debug.Log(string.Format("PostTweet - text[{0}] is empty or too long.", text));
            return;
        }

        if (AndroidBinding.CheckInstalledPackage(t_currentActivity, "com.twitter.android")) {
			if(filename == null)
            {
                StartCoroutine( coPostTweetWithImageAndroidNative(text, null));
            }else{
                StartCoroutine( coPostTweetWithImageAndroidNative(text, filename) );
            }
        } else {
			Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
        }
		
	}
	
	IEnumerator coPostTweetWithImageAndroidNative(string message, string imagePath)
    {
        yield return new WaitForSeconds(1);
        using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
        {
            intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            intent.Call<AndroidJavaObject>("setPackage", "com.twitter.android");
            intent.Call<AndroidJavaObject>("setType", "text/plain");
            if (message != null) {
                intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
            }

            if (imagePath != null) {
                AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject file = new AndroidJavaObject("java.io.File", imagePath);
                intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("fromFile", file));
            }

            AndroidJavaObject chooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, "");
            chooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.EXTRA_INITIAL_INTENTS", intent);
            t_currentActivity.Call("startActivity", chooser );
        }
    }
#elif UNITY_IPHONE
#else
#endif
	
	public void TwitterShare( string text, string url, string tags ) {
		string[] tagList = tags.Split(new char[]{ ","[0] }, System.StringSplitOptions.RemoveEmptyEntries);
		
		string Temptext = text + " " + url + " ";
		
		foreach( string s in tagList ){
			Temptext += "#" + s + " "; 	
		}
		
		#if UNITY_ANDROID
		PostTweetWithImageAndroidNative(Temptext, null);
		#elif UNITY_IPHONE
		#else
		#endif
	}

	public void TwitterShareWithImage( string text, string url, string tags, string filename ) {
		string[] tagList = tags.Split(new char[]{ ","[0] }, System.StringSplitOptions.RemoveEmptyEntries);
		
		string Temptext = text + " " + url + " ";
		
		foreach( string s in tagList ){
			Temptext += "#" + s + " "; 	
		}
		
		#if UNITY_ANDROID
		PostTweetWithImageAndroidNative(Temptext, filename);
		#elif UNITY_IPHONE
		#else
		#endif
	}
	#endregion

}
