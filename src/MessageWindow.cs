/*
 * Creates a popup from the Prefab/Menu/MessageWindow resource under a parent and stores its text.
 * Open shows the backdrop, the label, the optional close button and the opening tween; Close
 * destroys the popup. All windows share the static isWindowOpenNow flag, so closing any one of
 * them clears it.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {

	public UILabel textLabel;
	public GameObject CloseButton;
	public GameObject back;
	public UITweener openTweeener;
	public bool ButtonEnable = true;
	public string text = string.Empty;

	public static bool isWindowOpenNow = false;
	public static MessageWindow Instantiate(GameObject parent , string text , bool ButtonEnable = true)
	{
		GameObject go = NGUITools.AddChild (parent, (GameObject)Resources.Load("Prefab/Menu/MessageWindow"));
		if(go != null)
		{
			MessageWindow window = go.GetComponent<MessageWindow>();
			window.setMessage(text , ButtonEnable);
			return window;
		}
		return null;
	}

	public void setMessage(string text , bool ButtonEnable)
	{
		this.text = text;
		this.ButtonEnable = ButtonEnable;
	}

	public void Open(bool back = true)
	{
		this.back.SetActive (back);
		isWindowOpenNow = true;
		if(textLabel)
			textLabel.text = text+(ButtonEnable?"\n\n\n\n\n":string.Empty);

		if(CloseButton)
		{
			if(ButtonEnable)
			{
				CloseButton.SetActive(true);
			}
			else
			{
				CloseButton.SetActive(false);
			}
		}

		if(openTweeener)
		{
			openTweeener.ResetToBeginning();
			openTweeener.Play();
		}

	}

	public void Close()
	{
		isWindowOpenNow = false;
		GameObject.Destroy (this.gameObject) ;
	}

}
