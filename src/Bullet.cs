using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Flies forward each frame, breaks the first Block-layer block it overlaps and destroys itself on
/// hit or at the end of its lifetime.
/// </summary>
public class Bullet : MonoBehaviour {
	/// <summary>
	/// Shared list of live bullets; entries are added in Start and removed in DestroyBullet, and a
	/// run starts by emptying it, as a bullet destroyed with its scene never reached DestroyBullet.
	/// </summary>
	public static List<GameObject> AliveBullets = new List<GameObject>();
    public Block targetBlock;

    public int speed = 15;			// 飛ぶ速度
	public float lifetime = 5.0f;	// 寿命

	// Use this for initialization
	void Start () {
        AliveBullets.Add(gameObject);
	}
    void DestroyBullet () {
		AliveBullets.Remove(gameObject);
        Destroy(gameObject);
		return;
	}
	
	// Update is called once per frame
	void Update () {
	    transform.position = transform.position + transform.up.normalized * speed * Time.deltaTime;

		Block hitBlock;
		hitBlock = SingletonMonoBehaviour<ShootUpManager>.Instance.GetTapBlock (transform.position);
		if (hitBlock != null && hitBlock.gameObject.layer == LayerMask.NameToLayer ("Block")) {
            // A set targetBlock takes the hit in place of the block actually touched.
            if (targetBlock) { targetBlock.zibaku(); }
            else { hitBlock.zibaku(); }
            DestroyBullet();
            return;
        }
        //寿命を過ぎたら自壊
        lifetime -= Time.deltaTime;
        if (lifetime <= 0) {
            DestroyBullet();
            return;
        }
	}

    public void setTextureAtLevel(int level) {
        gameObject.GetComponent<SpriteRenderer>().sprite = BulletExpManager.BulletSpriteAtLevel(level);
    }
}
