using UnityEngine;

public class LogoutPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Clears every saved preference, not only login data, then saves before leaving for the title.
	/// </summary>
	public void LogOut() {			

		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Application.LoadLevel("TitleScene");		
	}
}
