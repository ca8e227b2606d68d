/*
 * The player enters an existing ID and name, which go to InitManager as LoginId and LoginName
 * before Login restarts it and polls each frame. Only on success are the name and ID written to
 * ShootUpUserData and title_3 opened; any failure shows one combined message. The busy window
 * follows the same 20-second rule as the new-user panel.
 */
using UnityEngine;
using System.Collections;

public class Title2Panel : MonoBehaviour {

	public UIInput userNameInput;
	public UIInput userIDInput;
	public UILabel errorLabel;
	public GameObject userNameHint;
	public GameObject userIDHint;
	
	public InitManager initmanager;
	public MessageWindow grobalMessageWindow;

	float intervalCount = 0;

	public void OnOpen()
	{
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

	public void OnUpDateUserId()
	{
		if(string.IsNullOrEmpty(userIDInput.label.text)){
			userIDHint.SetActive(true);
		}else{
			userIDHint.SetActive(false);
		}
		if(errorLabel){
			errorLabel.gameObject.SetActive(false);
		}
	}
	
	public void OnSubmit()
	{
		// The name is checked before the ID, so with both empty only the name message shows.
		if(string.IsNullOrEmpty(userNameInput.label.text)){
			if(errorLabel){
				errorLabel.text = "※名前を入力してください";
				errorLabel.gameObject.SetActive(true);
			}
		}else if(string.IsNullOrEmpty(userIDInput.label.text)){
			if(errorLabel){
				errorLabel.text = "※IDを入力してください";
				errorLabel.gameObject.SetActive(true);
			}
		}else{
			grobalMessageWindow = MessageWindow.Instantiate(this.transform.parent.gameObject,"データの引継ぎ処理中…\nちょっと待ってね",false);
			if(grobalMessageWindow){
				grobalMessageWindow.Open(true);
				intervalCount = 0;
			}
			// Set before Login starts, so the manager holds the entered values when enabled;
			// success later reads them back from it.
			initmanager.LoginId = userIDInput.label.text;
			initmanager.LoginName = userNameInput.label.text;
			StartCoroutine(Login());
		}
	}
	
	IEnumerator Login()
	{
		initmanager.Reset();
		initmanager.enabled = true;

		while(true)
		{
			yield return true;

			if(initmanager.isInited)
			{
				if(!initmanager.isLoginFailed){
					// The entered values reach ShootUpUserData only here, after login succeeds,
					// whereas the new-user panel stores the name before trying.
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setUserName(initmanager.LoginName);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setDisplay_id(initmanager.LoginId);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setInitedUser(true);
					SingletonMonoBehaviour<MenuManager>.Instance.OpenPanel("title_3",true);
				}else{
					if(errorLabel){
						errorLabel.text = "※IDか名前に誤りがあるか、通信状態が不安定なためエラーが発生しました。";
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
			// The timeout only closes the window; Login keeps waiting on the manager.
			if(intervalCount>20){
				intervalCount = 0;
				grobalMessageWindow.Close();//通信終了させる
			}
		}
	}
}
