/*
 * Rescales UIRoot.manualHeight to the screen's aspect against an 800x1280 reference, in play and
 * edit mode, and exposes screen height over that adjusted height as ratio.
 */
using UnityEngine;

//　機種の解像度に依存せず一定の見た目にする
[ExecuteInEditMode]
public class fitScreen : MonoBehaviour {

	public float ratio
	{
		get{
			if(uiRoot){
				return (float)Screen.height / (float)uiRoot.manualHeight;
			}else{
				return 1;
			}
		}
	}

	public UIRoot uiRoot;
	public int manualWidth = 800;
	public int manualHeight = 1280;

	// Use this for initialization
	void Awake () {
		uiRoot = GetComponent<UIRoot>();
	}

	void Start()
	{
		Update();
	}

	//UIのサイズをなるべく端が被らないようにする処理
	void Update () {
		// On a 1080x1920 screen this is 1920*800/(1080*1280), about 1.111, so manualHeight becomes
		// 1422.
		float heightScale = ((float)Screen.height * (float)manualWidth) / ((float)Screen.width * (float)manualHeight);
		if(uiRoot){
			uiRoot.manualHeight = (int)(manualHeight * heightScale);
		}
	}
}
