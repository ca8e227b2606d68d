/*
 * On click, if MenuManager's tap lock is clear, this sends the MenuManager method named by
 * eventName with value. It also replaces or removes the GameConfigObject banner for two panel
 * names, clears GameMenuPanel.isBoxOpenNow and sets the lock; MenuManager's Update releases the
 * lock after 0.5 seconds.
 */
using UnityEngine;

public class OnMenuListener : MonoBehaviour {

	private float intervalTime;
	private bool isInterval;

	public enum _MenuEvent
	{
		OpenPanel,			// パネルを開いて、他のパネルを閉じる
		
		PopupPanel,			// パネルを開いて、他のパネルを閉じない
		ClosePanel,			// 指定パネルを閉じる
		
		HistoryBack,		// １つ前のパネルに戻る
		
		SendEvent,			// 指定メソッドを呼ぶ
		
		UpgradeBullet ,		// 弾を強化を行う。値は強化後の弾数（弾の最大値付近で問題起きるかも）
		
		Execute,	//選択したデッキで戦闘を開始
	}
	
	public _MenuEvent eventName;
	public string value;
	
	public void OnClick()
	{
		if(SingletonMonoBehaviour<MenuManager>.Instance.isAlreadyTap == false)
		{
			// The enum member's text must match a method on MenuManager's object that takes value
			// as its only argument.
			SingletonMonoBehaviour<MenuManager>.Instance.gameObject.SendMessage(eventName.ToString(),value);


			if(value.Equals("title_2")){
				GameConfigObject.Instance.promise[0].remove();

			}
			//新しくリソーセス画面を呼ぶとき
			if(value.Equals("result_getCard")){
				// This banner replaces the one in GameConfigObject, which is removed first.
				if(GameConfigObject.Instance.promise[0] != null){
					GameConfigObject.Instance.promise[0].remove();
				}
				GameConfigObject.Instance.promise[0] = OmotePlugin.ShowAdAutoSize("BANNER", "BOTTOM", 1, 1);
			}

			if(GameMenuPanel.isBoxOpenNow == true)
			{
				GameMenuPanel.isBoxOpenNow = false;
			}

			SingletonMonoBehaviour<MenuManager>.Instance.isAlreadyTap = true;
		}
	}
	void Update()
	{
	}

	public void OnClose(){}
}
