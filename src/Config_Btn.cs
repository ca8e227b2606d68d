/*
 * Drives the config dialog and keeps the trophy and sign-in buttons matched to the Google Games
 * sign-in state, checking on Start and then about every two seconds from Update. On Awake it also
 * reads the app version from a Resources text asset into ShootUpUserData, where the title and
 * inquiry panels read it.
 */
using UnityEngine;
using System.Collections;

public class Config_Btn : MonoBehaviour {
	
	public GameObject configDialog;	//コンフィグダイアログ用のゲームオブジェクト格納用
	public GameObject trophy_Btn;		//トロフィー一覧用のボタン用Object
	public GameObject google_Btn;		//google用のボタン用Object
	public GameObject gameCenter_Btn;//GC用のボタン用Object
	
	private float intervalTime;//判定用のタイム記録
	
	private void Awake(){
		//新バージョン番号読み込み
		StartCoroutine( readVersionNum ("appVersion") );
	}
	
	// Use this for initialization
	void Start () {
		plattformCheck();
	}
	
	// Update is called once per frame
	void Update () {
		intervalTime += Time.deltaTime;
		
		// Frame time is accumulated, so the check runs about every 2 seconds; resetting to zero
		// rather than subtracting drops any overshoot.
		if( intervalTime >= 2.0f ){
			plattformCheck();
			intervalTime =0.0f;
		}
	}
	
	//ダイアログを開くメソッド
	public void ConfigDialog_Open()
	{
		configDialog.SetActive(true);
	}
	
	//ダイアログを閉じるメソッド
	public void ConfigDialog_Close()
	{
		configDialog.SetActive(false);
	}
	
	//サインイン状態をチェックするメソッド
	private void plattformCheck()
	{
		if (GoogleGamesBinding.GetIsSignedIn())
		{
			trophy_Btn.SetActive(true);			//トロフィーボタンを有効化
			google_Btn.SetActive(false);		//googleサインインボタンを無効化
			// The Game Center button is hidden in both branches; only the trophy and Google
			// buttons swap.
			gameCenter_Btn.SetActive(false);	//GCサインインボタンを無効化
			return;
		}else{
			trophy_Btn.SetActive(false);		//トロフィーボタンを無効化
			google_Btn.SetActive(true);			//googleサインインボタンを有効化
			gameCenter_Btn.SetActive(false);	//GCサインインボタンを無効化
			return;
		}
	}
	
	//バージョン番号をファイルに保存する
	public string saveVersionNum(string titles,string contents)
	{
		string filepath = string.Format("{0}/{1}", Application.dataPath + "/Resources", titles);
		ShootUpAccessUtil.ToFile(filepath, contents);
		
		return contents;
	}
	
	//バージョン番号をファイルから読み込む
	public IEnumerator readVersionNum(string titles)
	{
		//指定ファイル内容を全取得し表示
		TextAsset assetMessage = Resources.Load (titles) as TextAsset;
		
		// Requires a TextAsset with this name under a Resources folder; otherwise the as-cast
		// gives null and reading text throws.
		SingletonMonoBehaviour<ShootUpUserData>.Instance.setAppVersion(assetMessage.text);
		yield return true;
	}

}
