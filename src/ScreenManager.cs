/*
 * Covers the screen with a black texture whose alpha `now` eases toward `to` each frame while
 * isFade is set, and calls onFinished once the target is reached. StartFade picks the endpoints,
 * and StateShake shakes the object through iTween.
 */
using UnityEngine;

/// <summary>
/// 画面クラス.
/// </summary>
public class ScreenManager : SingletonMonoBehaviour<ScreenManager> {
	/// <summary>
	/// <フェードにかかる時間>
	/// </summary>
	public float time = 1;
	public float to;
	//フェードインをするかどうか
	public bool isFade = true;
	public float now = 1;
	public EventDelegate onFinished;

	void Start(){
		//GUITextureのピクセルインセットをスクリーンの大きさにセットする
		this.guiTexture.pixelInset = new Rect(0f,0f,Screen.width,Screen.height);
	}
	void Update(){
		//<FadeIn>
		if (isFade) {
			// Each frame moves now by the fraction deltaTime/time of the remaining gap, e.g.
			// now=1, to=0, time=1, deltaTime=0.02 gives 0.98, so it never lands exactly on to.
			now -= (now - to) * (1 / time * Time.deltaTime);
			// Both values get the same offset and scaling by 100; when they match, now snaps to
			// the target.
			if (ShootUpPlayer._fint((now + 0.005f)*100f)==ShootUpPlayer._fint((to + 0.005f)*100f)) {
				now = to;
				isFade = false;
				onFinished.Execute();
			}
		}
		//</FadeIn>
	}
	/// <summary>
	/// 表示
	/// </summary>
	public void OnGUI(){
		GUI.color = new Color(0,0,0,now);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),this.guiTexture.texture);
	}

	/// <summary>
	/// フェードを開始させる
	/// </summary>
	public void StartFade(bool In){
			//フェードインだったら
			if (In) {
				now = 1;
				to = 0;
			//アウトだったら
			}else{
				now = 0;
				to = 1;
			}
			isFade = true;
	}
	public void StateShake(float time){
		// A new shake starts only when no iTween is running, so shakes do not stack.
		if(null == base.GetComponent<iTween>() || !base.GetComponent<iTween>().isRunning){
			iTween.ShakePosition(this.gameObject,iTween.Hash("y",0.6f,"time",time));
		}
	}
	public void OnClose(){
	}
}
