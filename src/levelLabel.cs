using UnityEngine;

/// <summary>
/// Currently only looks up the UILabel on levelTextLabel. Neither label is changed.
/// </summary>
public class levelLabel : MonoBehaviour {

	public GameObject levelNumLabel;
	public GameObject levelTextLabel;
	
	// Use this for initialization
	void Start () {

		//数字レベルの文字が設定されていたら
		if(levelTextLabel != null)
		{
			//Labelコンポーネントを取得
			UILabel label_component = levelTextLabel.GetComponent("UILabel") as UILabel;
			if(label_component != null)
			{
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
