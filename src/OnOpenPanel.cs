using UnityEngine;

public class OnOpenPanel : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The title_2 banner is dropped by its button listener; this shows a fresh bottom banner for
	/// title_1.
	/// </summary>
	public void OpenFirstPanel(){
		MenuManager.Instance.ClosePanel("title_2");
		MenuManager.Instance.OpenPanel ("title_1");

		//広告を表示する
		GameConfigObject.Instance.promise[0] = OmotePlugin.ShowAdAutoSize("BANNER", "BOTTOM", 1, 1);

	}
}
