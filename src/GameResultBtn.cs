using UnityEngine;

public class GameResultBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Button callbacks forwarding to the GameResult singleton.
	/// </summary>
	public void BackMenu() {
		GameResult.Instance.GoToMenu();
	}

	public void deActive() {
		Debug.Log( "de Active Btn" );
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// Wired to the event popup's close button to advance the event queue.
	/// </summary>
	public void NextEvent() {
		GameResult.Instance.NextEventCheck();
	}

	public void StartEXPUp() {
		GameResult.Instance.StartEXPUp();
	}
}
