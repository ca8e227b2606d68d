/*
 * A persistent singleton that carries settings and run state between scenes: plane and card data,
 * the chosen mission and its progress, mile count, and pause and footer flags. Start loads the
 * plane settings from user data and shows a bottom banner ad, plus a popup on the title scene.
 * Each frame, Update marks the mission complete and unlocks distance achievements.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameConfigObject : SingletonMonoBehaviour<GameConfigObject> {
	public AdViewPromise[] promise = new AdViewPromise[2];
	//ゲームサイズ
	//横幅のみ設定、縦幅は各OSに合わせて計算
	public Vector2 GAMESIZE = new Vector2(640,-1);		//4：3 = 640 : 920 ( 変換時の式は 960 *(横幅:縦幅=960:n)     

	//ブロックの列数
	public int blockLength = 10;
	//ブロックの色の出現割合
	public int blockRepeat = 6;


	//機体情報
	public PlaneManager.PlaneData planeData = new PlaneManager.PlaneData(0, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0);
	//カードの描写優先度
	public CardManager.CardData[] setCards = new CardManager.CardData[3];
	public Dictionary<int,ShootUpManager.DropData> resultDrop;
	public int missionBlockCount = 0;
	public GameObject push;
	public int mileCount = 0;
	public bool isMissionComplete = false;
	public static bool isPause = false;
	public MissionManager.MissionData missionData;
	public bool isReturnComplete = false;
	public static bool isFooterDisp = false;
	public Dictionary<int,CardManager.CardData> cardData;
	public int AchievementCount = 0;



	void Start(){
		// Storing 0 first clears the saved milestone, so Update can unlock each achievement again
		// after every start.
		SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 0 );
		AchievementCount = SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount();

		// Keeping this object across scene loads lets mission, card and plane data reach later
		// scenes.
		DontDestroyOnLoad( gameObject );
		planeData.airFrameId = SingletonMonoBehaviour<ShootUpUserData>.Instance.getAirPlaneType(); 	//機体
		planeData.fullBullet = SingletonMonoBehaviour<ShootUpUserData>.Instance.getBulletShotLimit();	//獲得弾数
		OmotePlugin.setDebugMode(false);
		promise[0] = OmotePlugin.ShowAdAutoSize("BANNER","BOTTOM");
		if( Application.loadedLevelName == "TitleScene" ){
			promise[1] = OmotePlugin.ShowAdAutoSize("POPUP", string.Empty, 2, 1);
		}
	}

	void Update(){
		setMissionResult();

		// The thresholds rise and each one stores its value, so a frame with mileCount 250 unlocks
		// 50, 100, 150 and 200 in that order and leaves the count at 200. Later frames skip those
		// four.
		if (mileCount >= 50  && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 50 ){
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_50");
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 50 );
		}
		
		if (mileCount >= 100 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 100 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate( "ACHIEVEMENT_ID_100" );
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 100 );
		}
		
		if (mileCount >= 150 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 150 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate( "ACHIEVEMENT_ID_150" );
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 150 );
		}
		
		if (mileCount >= 200 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 200 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_200");	
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 200 );
		}
		
		if (mileCount >= 300 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 300 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_300");	
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 300 );
		}
		
		if (mileCount >= 400 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 400 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_400");		
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 400 );
		}
		
		if (mileCount >= 500 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 500 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_500");		
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 500 );
		}
		
		if (mileCount >= 600 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 600 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_600");		
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 600 );
		}
		
		if (mileCount >= 700 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 700 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_700");		
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 700 );
		}
		
		if (mileCount >= 800 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 800 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_800");		
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 800 );
		}
		
		if (mileCount >= 900 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 900 ) {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_900");		
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 900 );
		}
		
		if (mileCount >= 1000 && SingletonMonoBehaviour<ShootUpUserData>.Instance.getAchievementCount() < 1000 )  {
			GoogleGamesBinding.DoUnlockAchievementImmediate("ACHIEVEMENT_ID_1000");	
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setAchievementCount( 1000 );
		}
	}

	public void ResetMission(){
		int missionSelectCount;
		int bulletLevel = SingletonMonoBehaviour<ShootUpUserData>.Instance.getBulletLevel();
		List<MissionManager.MissionData> Mission = MissionManager.returnMissionData(bulletLevel);
		// Lower bullet levels leave the last missions out of the draw: levels below 5 leave out 5,
		// 5 to 9 leave out 4, 10 to 14 leave out 3, 15 to 29 leave out 2, 30 to 39 leave out 1,
		// and 40 and above use the whole list. For example, level 12 with 8 missions draws from
		// indexes 0 to 4.
		if( bulletLevel < 5){
			missionSelectCount = Mission.Count - 5;
		}else if( bulletLevel > 4 && bulletLevel < 10){
			missionSelectCount = Mission.Count - 4;
		}else if( bulletLevel > 9 && bulletLevel < 15){
			missionSelectCount = Mission.Count - 3;
		}else if( bulletLevel > 14 && bulletLevel < 30){
			missionSelectCount = Mission.Count - 2;
		}else if( bulletLevel > 29 && bulletLevel < 40){
			missionSelectCount = Mission.Count - 1;
		}else {
			missionSelectCount = Mission.Count;
		}
		// The integer form of Range excludes its upper bound, so the index stays below
		// missionSelectCount.
		int selectMission = UnityEngine.Random.Range(0,missionSelectCount);
		missionData = Mission[selectMission];
		// Clearing the counter and the flag lets setMissionResult judge the new mission from zero.
		missionBlockCount = 0;
		isMissionComplete = false;

	}

	public void setMissionResult(){
		// The flag is set once, when enough blocks are counted, and it stays true until
		// ResetMission.
		if( missionData != null && isMissionComplete == false && missionData.blockCount <= missionBlockCount ){
			isMissionComplete = true;
		}
	}
	

			
	public Vector3 _gamePx(Vector3 point){
		// Converts pixels to world units at 100 per unit, e.g. (640,0,0) becomes (6.4,0,0).
		return point/100;
	}

	public void OnClose(){
		
	}

	public void OnApplicationPause(bool pauseStatus) {
		// Only a resume sends a session; a pause just logs.
		if (pauseStatus) {
			Debug.Log ("applicationWillResignActive or onPause");
		}   else {
			Debug.Log ("applicationDidBecomeActive or onResume");
			// セッション送信
			OmotePlugin.SendSession();
		}
	}

	void OnDestroy() {
		// Start creates the banner promise on every scene, but the popup only on the title scene,
		// so only index 1 is checked for null.
		promise[0].remove();
		if (promise[1] != null) {
			promise[1].remove ();
		}

	}
	

}
