using UnityEngine;

public class Infomation_Btn : MonoBehaviour {

	private const string mUrl = @"https://games.example/";
	
	// Use this for initialization
	void Start () {
	}
	
		// Update is called once per frame
		void Update () {
	
		}
	
	//URLを開く
	public void OpenUrl()
	{
		// Opens the fixed info page in the external browser.
		Application.OpenURL (mUrl);
	}
}
