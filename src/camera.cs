/*
 * Sizes the orthographic camera from the screen and GAMESIZE.x, then moves an optional object to
 * the view's lower-left corner.
 */
using UnityEngine;

public class camera : MonoBehaviour {

	public GameObject zeroPointObject;
	public float PixelToUnits = 100.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	void Awake()
	{
		// A 720x1280 screen with GAMESIZE.x 720 and 100 pixels per unit gives 12.8 / 1 / 2 = 6.4,
		// so the corner sits at (-3.6, -6.4) for a view centred on the origin.
		camera.orthographicSize = ((float)Screen.height / this.PixelToUnits) / ((float)Screen.width / SingletonMonoBehaviour<GameConfigObject>.Instance.GAMESIZE.x) / 2.0f;

		if(zeroPointObject){
			Vector3 pos = zeroPointObject.transform.position;
			pos.y = camera.orthographicSize * -1.0f;
			pos.x = (camera.orthographicSize * ((float)Screen.width / (float)Screen.height))  * -1;
			zeroPointObject.transform.position = pos;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
