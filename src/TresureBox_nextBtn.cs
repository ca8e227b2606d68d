using UnityEngine;

public class TresureBox_nextBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// This shows a new bottom banner and overwrites the shared slot without removing the previous
	/// one.
	/// </summary>
	public void NextBtn(){
		GameConfigObject.Instance.promise[0] = OmotePlugin.ShowAdAutoSize("BANNER", "BOTTOM", 1, 1);

		
	}
}
