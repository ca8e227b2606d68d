using UnityEngine;

public class MenuFooter : MonoBehaviour
{
	public static AdViewPromise[] promise = new AdViewPromise[1];

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	/// <summary>
	/// Both this footer's banner and the one in GameConfigObject are removed. A banner that was
	/// never shown throws here, because the slot is null.
	/// </summary>
	public void OnClose(){

		Debug.Log("CloseCloseClose");

		promise[0].remove();
		//記事には書いてあるが、げーコンフィグにも外部広告オブジェクトがあるのですべて除去したほうがいいと思われる
		GameConfigObject.Instance.promise[0].remove();

	}
	
	public void OnOpen(){

		Debug.Log("CloseCloseClose_0");

		promise[0] = OmotePlugin.ShowAdAutoSize("BANNER", "BOTTOM", 1, 1);
	}

	public void OnOpenPanel(){
		Debug.Log("CloseCloseClose_1");

	}


	public void OnOpenPanelNoAnime(){
		Debug.Log("CloseCloseClose_2");

	}


	public void OnOpenFront(){
		Debug.Log("CloseCloseClose_3");

	}

	void OnDestroy(){
		promise[0].remove();
		//記事には書いてあるが、げーコンフィグにも外部広告オブジェクトがあるのですべて除去したほうがいいと思われる
		GameConfigObject.Instance.promise[0].remove();
	}

}
