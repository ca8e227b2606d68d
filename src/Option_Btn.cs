using UnityEngine;

/// <summary>
/// Shows or hides the option dialog. Nothing else is kept in this class.
/// </summary>
public class Option_Btn : MonoBehaviour {

	public GameObject optionDialog;	//コンフィグダイアログ用のゲームオブジェクト格納用
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//ダイアログを開くメソッド
	public void DialogOpen()
	{
		optionDialog.SetActive(true);
	}
	
	//ダイアログを閉じるメソッド
	public void DialogClose()
	{
		optionDialog.SetActive(false);
	}
	
}
