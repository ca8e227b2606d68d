/*
 * Ends the game when a collider tagged Block lingers in this trigger after scrolling has started
 * and that block's absolute y exceeds NowBlockMaxPoint + 2. It then removes this component so the
 * check stops.
 */
using UnityEngine;

public class DestroyArea : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay2D(Collider2D circle)
    {
		if(SingletonMonoBehaviour<ShootUpManager>.Instance.NowScrollCount > 0){
			Block block = circle.collider2D.gameObject.GetComponent<Block> ();
			if(circle.gameObject.tag == "Block"){
				if(SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(block).y > (SingletonMonoBehaviour<ShootUpManager>.Instance.NowBlockMaxPoint + 2f)){
					SingletonMonoBehaviour<ShootUpManager>.Instance.GameOver ();
					Destroy(this);
				}
			}
		}
	}
}
