/*
 * Builds an inquiry-form URL carrying the player's display ID, device model, OS and app version as
 * query parameters, and opens it in the browser. OpenUrl reads every value again from SystemInfo
 * and ShootUpUserData at click time.
 */
using System;
using UnityEngine;

public class Question_Btn : MonoBehaviour {

	private const string mUrl = @"https://games.example/inquiry/game/form.php?game_id=game022";
	public string mUserId = "&" + "amp;entry_id=";
	public string mUser_Model = "&" + "amp;entry_model=";
	public string mUser_OS = "&" + "amp;entry_os=";
	public string mApp_version = "&" + "amp;entry_appli=";
	
	// Use this for initialization
	void Start () {
		string space = " ";
		mUserId = mUserId + SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id();		//ユーザＩＤを付与
		mUser_Model = mUser_Model + SystemInfo.deviceModel;											//モデル型番を付与
		// Spaces become '+', the form encoding of a space in a query string, so a model name with
		// spaces stays one value.
		mUser_Model = mUser_Model.Replace(space,"+");
		mUser_OS = mUser_OS + SystemInfo.operatingSystem;											//OSのバージョンを付与
		mUser_OS = mUser_OS.Replace(space,"+");
		mApp_version = mApp_version + SingletonMonoBehaviour<ShootUpUserData>.Instance.getAppVersion();	//アプリのバージョンを付与
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//URLを開く
	public void OpenUrl()
	{
		string qMark = "?";
		string userId = string.Empty;
		string space = " ";
		string model = string.Empty;
		string os = string.Empty;
		string Url = mUserId + mUser_Model + mUser_OS + mApp_version;
		Url.Replace(qMark,"&");
		
		
		model = SystemInfo.deviceModel;
		model = model.Replace(space,"+");
		os = SystemInfo.operatingSystem;
		os = os.Replace(space,"+");
		
		try{
			userId = SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id();
			// The ID must parse as an int and is zero-padded to nine digits, so "1234" becomes
			// "000001234". Only FormatException is caught, giving "unknown"; a null ID or one
			// beyond int range throws other exceptions.
			userId = int.Parse(userId).ToString("D9");
		
		}catch( System.FormatException ){
			userId ="unknown";
		}
		
		// mUrl already holds a '?game_id=' query, so each added field starts with '&'.
		string newUrl = mUrl +
						String.Format("&entry_id={0}&entry_model={1}&entry_os={2}&entry_appli={3}",userId,
							model,
							os,
							SingletonMonoBehaviour<ShootUpUserData>.Instance.getAppVersion());
		Debug.Log("URL = " + newUrl );					
		
		Application.OpenURL (newUrl);
	}

}
