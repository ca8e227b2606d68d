/*
 * The player enters a name, and submitting stores it in ShootUpUserData, then restarts InitManager
 * and polls it each frame from Login. Success marks the user as set up and opens title_3; failure
 * shows a message chosen by the manager's status code. A busy window is shown meanwhile and closed
 * on completion or after 20 seconds.
 */
using UnityEngine;
using System.Collections;

public class Title1Panel : MonoBehaviour {

	public UIInput userNameInput;
	public UILabel userIDLabel;
	public UILabel errorLabel;
	public GameObject userNameHint;
	public InitManager initmanager;
	public MessageWindow grobalMessageWindow;

	float intervalCount = 0;

	public void OnOpen()
	{
	
		userIDLabel.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id();

		if(errorLabel){
			errorLabel.gameObject.SetActive(false);
		}
	}

	public void OpenPanelNoAnime()
	{
		OnOpen();
	}
	public void OnOpenFront()
	{
	}
	public void OnClose()
	{
	}

	public void OnUpDateUserName()
	{
		if(string.IsNullOrEmpty(userNameInput.label.text)){
			userNameHint.SetActive(true);
		}else{
			userNameHint.SetActive(false);
		}
		if(errorLabel){
			errorLabel.gameObject.SetActive(false);
		}
	}

	public void OnSubmit()
	{
		// Only an empty name is rejected here; other rejections come back through InitManager's
		// status code.
		if(string.IsNullOrEmpty(userNameInput.label.text)){
			if(errorLabel){
				errorLabel.text = "※名前は1文字以上8文字以内です";
				errorLabel.gameObject.SetActive(true);
			}
		}else{
			grobalMessageWindow = MessageWindow.Instantiate(this.transform.parent.gameObject,"ユーザー作成中...\nちょっと待ってね",false);
			if(grobalMessageWindow){
				grobalMessageWindow.Open(true);
				intervalCount = 0;
			}
			//User情報を格納
			Debug.Log(userNameInput.label.text);

			SingletonMonoBehaviour<ShootUpUserData>.Instance.setUserName(userNameInput.label.text);
			StartCoroutine(Login());
		}
	}
	
	IEnumerator Login()
	{
		initmanager.Reset();
		initmanager.enabled = true;

		while(true)
		{
			// The yield comes before the first check, so the manager gets at least one frame after
			// being enabled.
			yield return true;
			if(initmanager.isInited)
			{
				if(!initmanager.isLoginFailed){
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setInitedUser(true);
					SingletonMonoBehaviour<MenuManager>.Instance.OpenPanel("title_3",true);
				}else{
					if(errorLabel){
						// Status 412 shows the invalid-characters message; 400 and every other
						// code show the same connection message.
						switch(initmanager.isUUIDCreateStates){
						case 400://400
							errorLabel.text = "※エラーが発生しました。通信状態を確認して再度お試し下さい。";
							break;
						case 412://412
							errorLabel.text = "※使用できない文字が含まれています";
							break;
						default:
							errorLabel.text = "※エラーが発生しました。通信状態を確認して再度お試し下さい。";
							break;
						}

						errorLabel.gameObject.SetActive(true);
					}
				}
				if(grobalMessageWindow){
					grobalMessageWindow.Close();
				}
				break;
			}
		}
	}
	void Start () {			// 通信中メッセージウィンドウの強制非表示
		if(grobalMessageWindow){
				grobalMessageWindow.Close();
			}
	}
	
	void Update () {
		if(grobalMessageWindow){
			//20秒間通信が続いていたら通信中を切る
			intervalCount += Time.deltaTime;
			// The 20-second limit only closes the window; Login keeps polling until the manager
			// finishes.
			if(intervalCount>20){
				intervalCount = 0;
				grobalMessageWindow.Close();//通信終了させる
			}
		}
	}
}
