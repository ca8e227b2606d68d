using UnityEngine;

public class GameCenter_Btn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Starts the Game Center object first, then asks it to show achievements.
	/// </summary>
	public void SignIn_GameCenter()
	{
		SingletonMonoBehaviour<GameCenterObject>.Instance.Start();
		SingletonMonoBehaviour<GameCenterObject>.Instance.ShowAchievements();
	}
}
