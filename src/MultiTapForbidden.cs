/*
 * ClickButton disables the play button's BoxCollider, and Update enables it again once at least
 * one second has been counted, so taps within that second are ignored.
 */
using UnityEngine;

public class MultiTapForbidden : MonoBehaviour
{
	bool isTaps = false;
	float intervalTime = 0;
	public GameObject playButton;

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isTaps == true)
		{
			intervalTime += Time.deltaTime;
			//ボタンが押されると、入力を受け付けないようにする
			if(intervalTime >= 1.0f)
			{
				isTaps = false;
				playButton.gameObject.GetComponent<BoxCollider>().enabled = true;
				intervalTime = 0.0f;
			}
		}
	}

	public void ClickButton()
	{
		isTaps = true;
		playButton.gameObject.GetComponent<BoxCollider>().enabled = false;
		intervalTime = 0.0f;
	}

}
