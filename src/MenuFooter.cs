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
	/// Both this footer's banner and the one in GameConfigObject are removed. This footer's slot is
	/// emptied, so a banner never shown or already removed is not removed again.
	/// </summary>
	public void OnClose(){

		Debug.Log("CloseCloseClose");

		if(promise[0] != null){
			promise[0].remove();
			promise[0] = null;
		}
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
		if(promise[0] != null){
			promise[0].remove();
			promise[0] = null;
		}
		//記事には書いてあるが、げーコンフィグにも外部広告オブジェクトがあるのですべて除去したほうがいいと思われる
		GameConfigObject.Instance.promise[0].remove();
	}

}
