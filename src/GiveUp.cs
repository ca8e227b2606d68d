using UnityEngine;
using System.Collections;

public class GiveUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Resets time scale and pause, so the menu never inherits a paused clock; the config singleton
	/// lives on through the fade and is destroyed in LoadMenu.
	/// </summary>
	public void OnClick() {
		Time.timeScale = 1;
		GameConfigObject.isPause = false;

		SingletonMonoBehaviour<ShootUpManager>.Instance.nowStep = ShootUpManager.STEP.FINISHING;
		StartCoroutine ("LoadMenu");

	}

	private IEnumerator LoadMenu() {

		// Fade runs before the one-second wait, so the scene switch happens after the fade has had
		// time to play.
		Camera.main.GetComponent<ScreenManager>().StartFade (false);

		yield return new WaitForSeconds(1);

		if(SingletonMonoBehaviour<GameConfigObject>.Instance) {
			GameObject.Destroy(SingletonMonoBehaviour<GameConfigObject>.Instance.gameObject);
		}
		Application.LoadLevel ("MenuScene");
	}
}
