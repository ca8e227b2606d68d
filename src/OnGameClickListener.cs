/*
 * On click, sends functionName to the ShootUpManager singleton; parameter is never sent.
 */
using UnityEngine;

public class OnGameClickListener : MonoBehaviour {
	public string functionName;	// ゲーム基本
	public string parameter;	// ゲーム基本

	void OnClick()
	{
		SingletonMonoBehaviour<ShootUpManager>.Instance.SendMessage(functionName);
	}
	
}
