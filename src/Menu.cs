/*
 * Draws an immediate-mode test panel whose buttons call the plugin's conversion, session, LTV,
 * event, ad and ID-deletion calls, or switch scenes. Ad handles returned by ShowAd are kept in an
 * array so a separate button can remove the ads that are shown.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	/// <summary>
	/// Seven slots, one for each ShowAd call below, so the delete-ads button can remove each ad by
	/// its handle; slots that were never filled stay null and are skipped.
	/// </summary>
	AdViewPromise[] promise = new AdViewPromise[7];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI () {
		// Rects are in fixed screen pixels, so the buttons keep the same size and place on any
		// resolution.
		if (GUI.Button (new Rect (10f, 20f, 600f, 100f), "sendConversion")) {
			string config_id = "AZ12345678";
			OmotePlugin.SendConversion (config_id);
		}
		if (GUI.Button (new Rect (10f, 130f, 600f, 100f), "sendSession")) {
			OmotePlugin.SendSession ();
		}
		if (GUI.Button (new Rect (10f, 240f, 600f, 100f), "sendLtv")) {
			OmotePlugin.AddParameter ("LTV_PARAM_PRICE", "1000");
			OmotePlugin.AddParameter ("LTV_PARAM_QUANTITY", "3");
			OmotePlugin.AddParameter ("LTV_PARAM_CURRENCY", "USD");
			OmotePlugin.SendLtv (1);
		}
		if (GUI.Button (new Rect (10f, 350f, 600f, 100f), "sendEvent")) {
			OmotePlugin.SendEvent (12, "Raid boss defeated", "label_test", "1234", "item123", "cure water", 123.03, 30, "JPY");
		}
		// Each press writes the new handles into the same seven slots, replacing the handles from
		// the previous press.
		if (GUI.Button (new Rect (10f, 460f, 600f, 100f), "showAd")) {
			promise[0] = OmotePlugin.ShowAd ("ICON", "TOP_LEFT", 1, 1);
			promise[1] = OmotePlugin.ShowAd ("ICON", "TOP_RIGHT", 1, 1);
			promise[2] = OmotePlugin.ShowAd ("ICON", "BOTTOM_LEFT", 1, 1);
			promise[3] = OmotePlugin.ShowAd ("ICON", "BOTTOM_RIGHT", 1, 1);
			promise[4] = OmotePlugin.ShowAd ("BANNER", "TOP", 1, 1);
			promise[5] = OmotePlugin.ShowAd ("BANNER", "BOTTOM", 1, 1);
			promise[6] = OmotePlugin.ShowAd ("POPUP",string.Empty, 1, 1);
		}
		if (GUI.Button (new Rect (650f, 100f, 300f, 100f), "delete appViewerId")) {
			OmotePlugin.DeleteAppViewerId ();
		}		
		if (GUI.Button (new Rect (10f, 570f, 600f, 100f), "Next Scene")) {
			Debug.Log ("Current scene is " + Application.loadedLevelName);
			Application.LoadLevel ("next_scene");
		}
		if (GUI.Button (new Rect (650f, 200f, 300f, 200f), "delete ads")) {
			// The bound of 7 matches the array size set in the field initializer.
			for(int i=0; i<7; i++) {
				if(promise[i] != null) {
					promise[i].remove();
				}
			}
		}
		if (GUI.Button (new Rect (650f, 410f, 310f, 200f), "delete installId")) {
			OmotePlugin.deleteInstallId ();
		}

	}
}
