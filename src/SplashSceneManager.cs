/*
 * Shows a splash logo while an Android plugin reports whether the device is rooted, and moves to
 * TitleScene once the logo has been tapped away and the check has returned "false". A "true" or
 * any other result loads JailbreakErrorScene.
 */
using UnityEngine;
using System.Collections;

// 脱獄スプラッシュ画面対応
public class SplashSceneManager : MonoBehaviour
{
	public GameObject logo;
	private static AndroidJavaObject m_plugin = null;
	private bool isRootCheck = false;
	private string rootCheckString;
	
	void Awake()
	{
		Application.targetFrameRate = 60;		// フレームレート設定
		
		StartCoroutine (DeviceRootCheck ());
		// StartCoroutine has only run DeviceRootCheck to its first yield, so this flag is set
		// before sendIsRootDevice can clear it, which holds Update back until a clean result.
		isRootCheck = true;
	}
	
	void Start()
	{
		logo.SetActive(true);
		
		StartCoroutine (DeviceRootCheck ());
	}
	
	void Update()
	{
		if( Input.GetMouseButtonDown(0) && logo.activeSelf)
		{
			FirstSplashFinish();
		}
		
		//デバイスが脱獄されていなかったら遷移する
		if( !logo.activeSelf && !isRootCheck )
		{
			Application.LoadLevel("TitleScene");
		}
	}
	
	public void FirstSplashFinish()
	{
		logo.SetActive(false);
	}
	
	public IEnumerator DeviceRootCheck () {
		// AndroidJavaClass reaches Java only on an Android player.
		AndroidJavaClass plugin = new AndroidJavaClass("jp.sydabex.rootcheck.RootCheck");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		string check = plugin.CallStatic<string>("getIsRootDevice", activity);
		yield return true;
		Debug.Log ("value_test = " + check);
		StartCoroutine( sendIsRootDevice (check) );
		yield return true;
	}
	
	/// <summary>
	/// The match is exact and case-sensitive: only "false" lets the splash proceed, and a null
	/// value throws at Equals.
	/// </summary>
	public IEnumerator sendIsRootDevice( string value )
	{
		Debug.Log ("value = " + value);
		//Root化されている
		if( value.Equals("true") )
		{
			Application.LoadLevel("JailbreakErrorScene");
			isRootCheck = true;
		}
		//されていない
		else if( value.Equals("false") )
		{
			isRootCheck = false;	//脱獄されていないので遷移
			rootCheckString = "false";
		}
		//エラー
		else
		{
			Application.LoadLevel("JailbreakErrorScene");
		}
		
		yield return true;
	}
}
