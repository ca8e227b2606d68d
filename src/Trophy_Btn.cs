using UnityEngine;

/// <summary>
/// Shows the Google Play Games achievement list.
/// </summary>
public class Trophy_Btn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OpenAchievements()
	{
		GoogleGamesBinding.DoShowAllAchievements();
	}
}
