using UnityEngine;

public class LogoutPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Clears the held cards and airframes and every saved preference, not only login data, then saves before leaving for the title.
	/// </summary>
	public void LogOut() {			

		//ログアウトしたときに、カード、所持飛行機の情報を初期化する（↓2行）
		PlaneManager.GetInstance().haveAirFrameList.Clear();
		CardManager.GetInstanse().haveCards.Clear();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Application.LoadLevel("TitleScene");		
	}
}
