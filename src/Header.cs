/*
 * Shows three card icons looked up by id through CardManager. Each slot is updated on its own, and
 * a slot with no sprite reference or no icon for its id keeps the sprite it already had.
 */
using UnityEngine;

public class Header : MonoBehaviour {

	public UI2DSprite cardIconLeft;
	public UI2DSprite cardIconCenter;
	public UI2DSprite cardIconRight;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeCardIcon(int leftId, int centerId, int rightId) {
		if(cardIconLeft) {
			Sprite cardIcon = CardManager.getCardIcon(leftId);
			if(cardIcon) {
				cardIconLeft.sprite2D = cardIcon;
			}
		}

		if(cardIconCenter) {
			Sprite cardIcon = CardManager.getCardIcon(centerId);
			if(cardIcon) {
				cardIconCenter.sprite2D = cardIcon;
			}
		}

		if(cardIconRight) {
			Sprite cardIcon = CardManager.getCardIcon(rightId);
			if(cardIcon) {
				cardIconRight.sprite2D = cardIcon;
			}
		}
	}
}
