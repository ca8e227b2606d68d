using UnityEngine;

public class No_Btn : MonoBehaviour {

	public GameObject dialog;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DialogClose() {
		// Only hides the dialog; its state is kept for the next open.
		dialog.SetActive(false);
	}
}
