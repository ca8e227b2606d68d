using UnityEngine;

public class Yes_Btn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void QuitGame() {
		Application.Quit ();
	}

	/// <summary>
	/// Unlike GiveUp, this has no null check on the config singleton and does not reset timeScale.
	/// </summary>
	public void BackTitle() {

		GameObject.Destroy(SingletonMonoBehaviour<GameConfigObject>.Instance.gameObject);
		Application.LoadLevel("TitleScene");
	}
}
