using UnityEngine;

/// <summary>
/// Scales this sprite on the x axis every frame so its width follows the frame sprite.
/// </summary>
public class WidthFitting : MonoBehaviour {
	public UISprite frame;										// 枠のスプライトを保存しているゲームオブジェクト
	private float originalWidth = 800.0f;						// オブジェクトの横幅
	
	// UIを合わせる処理
	private void fitting()
	{
		originalWidth = GetComponent<UISprite>().localSize.x;	// UIのオブジェクトの横幅を取得
		// 画像を張っているゲームオブジェクトのスプライトの横幅を取得
		float frameWidth = frame.GetComponent<UISprite>().localSize.x;
		// Example: a frame of 600 and an own width of 800 give a scale of 0.75.
		float wariai = frameWidth / originalWidth;				// 割合を算出
		transform.localScale = new Vector3(wariai,1.0f,1.0f);	// スケール変更
	}
	
	// Use this for initialization
	void Awake () {
		fitting();
	}
	
	// Update is called once per frame
	void Update () {
		fitting();
	}
}
