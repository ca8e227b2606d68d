/*
 * A pickup that becomes active once a positive delay runs out. While the player has the magnet
 * power-up and is within 5 units, it switches to magnet mode for good and is pulled in. When its
 * box collider contains the player's position, it reports dropid and value to ShootUpManager and
 * destroys itself.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{

	public int dropid;
	public int value;
	public float delay;
	public bool active;
	public bool magnet = false;

	private float magnetMoveSpeed = 2;

	// Update is called once per frame
	public void Update ()
	{
		if (this.delay > 0) {//発動までの時間を確認
			this.delay -= Time.deltaTime;
			if (this.delay < 0) {
				this.active = true;
			}
		}

		if (this.active) {
			if (this.magnet) {
				this.moveItemWithMagnet ();
			} else {
				//マグネット状態じゃないとき
				if (SingletonMonoBehaviour<ShootUpManager>.Instance.isPlayerPowerUp (ShootUpManager.POWERUP_MAGNET_ID)) {
					if (Vector2.Distance (SingletonMonoBehaviour<ShootUpManager>.Instance.player.transform.position, this.gameObject.transform.position) < 5) {
						//マグネットON
						this.magnet = true;
					}

				}
			}


			if (this.GetComponent<BoxCollider2D> ().OverlapPoint (SingletonMonoBehaviour<ShootUpManager>.Instance.player.transform.position)) {
				this.GetDrop ();
			}
		}
	}

	private void moveItemWithMagnet ()
	{
		Vector2 toPlayer = SingletonMonoBehaviour<ShootUpManager>.Instance.player.transform.position - this.gameObject.transform.position;
		// Each frame covers 4 × deltaTime of the remaining gap, about 6.7% at 60 fps, so the item
		// slows as it nears the player.
		float time = Time.deltaTime * 4;
		this.gameObject.transform.position += new Vector3 (toPlayer.x * time , toPlayer.y * time , 0);
	}

	public void GetDrop ()
	{
		SingletonMonoBehaviour<ShootUpManager>.Instance.getDropItem (this.dropid, this.value);
		Destroy (this.gameObject);
	}
}
