/*
 * Shows the stored user name and ID and, on GameStart, fades the screen out and loads InitScene.
 */
using UnityEngine;
using System.Collections;

public class Title3Panel : MonoBehaviour {

	public UILabel userNameLabel;
	public UILabel userIDLabel;
	
	IEnumerator LoadMenu()
	{
		// Requires a ScreenManager on the main camera; the one-second wait lets the fade run
		// before the scene changes.
		Camera.main.GetComponent<ScreenManager>().StartFade(false);
		yield return new WaitForSeconds(1.0f);
			Application.LoadLevel("InitScene");
	}
	
	public void OnOpen()
	{
		userIDLabel.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id();
		userNameLabel.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getUserName();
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
	
	public void GameStart()
	{
		StartCoroutine( LoadMenu() );
	}
}
