using UnityEngine;

public class MaintenanceMode : MonoBehaviour {

	public GameObject quitDialog;
	
	public bool isOpen;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back key; each press toggles the quit dialog.
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				DialogOpen();
			}
		}
	}

	public void DialogOpen() {
		if(quitDialog.activeSelf) {
			quitDialog.SetActive(false);
		}else{
			quitDialog.SetActive(true);
		}
	}
}
