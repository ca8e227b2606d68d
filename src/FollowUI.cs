/*
 * Keeps a UI sprite on screen over a world object, which is the Player unless set, and can destroy
 * the sprite after a number of seconds. CreateLabel spawns such a label under the effect panel.
 */
using UnityEngine;

public class FollowUI : MonoBehaviour {
	public GameObject uiRoot;
	public UICamera uiCamrea;
	public GameObject follow;
	public int num = 1;

	public float lifetime = -1;

	float height;
	// Use this for initialization
	void Start () {
		uiRoot = GameObject.Find("UIRoot");
		var uicam = GameObject.Find("UICamera");
		if( uicam ){
			uiCamrea = uicam.GetComponent<UICamera>();
		}
		if( follow == null ){
			follow = GameObject.Find("Player");
		}

		if( gameObject != null ){
			height = gameObject.GetComponent<UISprite>().height;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 a = Camera.mainCamera.WorldToScreenPoint(follow.transform.position);
		
		// The offset from screen center is scaled so the screen width spans 800 units, on both
		// axes. For example, with width 400 and a.x 300, x is (300-200)*2 = 200. Each num above 1
		// lowers the sprite by one more sprite height.
		gameObject.transform.localPosition = 
			new Vector3( (a.x - (Screen.width*0.5f) )*(800.0f/Screen.width), (a.y - (Screen.height*0.5f))*(800.0f/Screen.width) - height*(-1+num), 1);


		// A lifetime of zero or below, the default -1, keeps the label until it is removed
		// elsewhere.
		if( lifetime > 0 ){

			lifetime -= Time.deltaTime;
			if( lifetime < 0 ){
				DestroyObject(gameObject);
			}

		}

	}
	public  static UILabel CreateLabel( GameObject follow,string text,float lifeTime = -1 ){
		var uiRoot = GameObject.Find("EffcectUIPanel");
		if( uiRoot != null ){
			GameObject obj = NGUITools.AddChild(uiRoot,(GameObject)Resources.Load("Prefab/Effect/EffectLabel"));		
			obj.transform.localScale = new Vector3(1.5f,1.5f,1);
			obj.GetComponent<UILabel>().text = text;
			obj.GetComponent<FollowUI>().follow = follow;
			obj.GetComponent<FollowUI>().lifetime = lifeTime;
			return obj.GetComponent<UILabel>();
		}
		return null;
	}
}
