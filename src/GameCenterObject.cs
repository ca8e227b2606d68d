/*
 * Holds the social-platform login flag and logs its callbacks. The achievement UI opens only when
 * isLogin is true.
 */
using UnityEngine;
using System;

public class GameCenterObject : SingletonMonoBehaviour<GameCenterObject> {
	
	const int successNum = 1;
	public bool isLogin = false;
	// Use this for initialization
	public void Start () {
		Debug.Log( "GameCenterObject Start" );

	}
	
	void ProcessAuthentication (bool success) {
		Debug.Log( "GameCenterObject ProcessAuthentication + " + success.ToString() );
		isLogin = success;

	}
	void ProcessLoadedAchievements (UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		Debug.Log( "GameCenterObject ProcessLoadedAchievements " );

	}

	public void ShowAchievements(){
		if (isLogin) {
			Social.ShowAchievementsUI();
		}
	}
	
	public void ArchievementReport( string identifer,float progress,Action<bool> callback){
		Debug.Log( "GameCenterObject ArchievementReport " + identifer + " progress:" + progress.ToString() );
		
		// Nothing is sent to the platform here; the callback gets false at once.
		callback(false);
	}


}
