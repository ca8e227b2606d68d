/*
 * A timed trigger area. While its collider is disabled it counts the delay down in seconds, then
 * enables the collider and, if shakeTime is set, shakes the screen for half a second per unit.
 * Once enabled, it moves any Effect object to its own parent and position and releases it. Each
 * collider entering the trigger has its hidden block revealed, and with BLEAK also damaged, and
 * the object is destroyed after life more frames.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {



	public GameObject Effect;
	public Collider2D collider;
	public enum ExplosionType{
		LIGHT,
		BLEAK,
	}
	public ExplosionType type = ExplosionType.LIGHT;
	public int life = 5;
	public int damage = 1;
	public float delay = 0.5f;
	public int shakeTime = 0;


	Block block = new Block();
	void Update(){
		if( collider.enabled ){
			if( Effect ){
				Effect.transform.parent = transform.parent;
				Effect.transform.localPosition = transform.localPosition;
				Effect = null;
			}
			// With life 5, five enabled frames count down to 0 and the sixth destroys the object.
			if( life <= 0 ){
				Destroy( gameObject );
				return;
			}
			life--;
		}else {
			delay -= Time.deltaTime;
			if( delay <= 0 ){
				collider.enabled = true;
				if( shakeTime > 0 ){
					SingletonMonoBehaviour<ScreenManager>.Instance.StateShake( 0.5f*shakeTime );
				}
			}
		}

	}
	void Light( Collider2D col ){

		var block = col.gameObject.GetComponent<Block>();
		if( block && block.isHide ){
			block.setHide( false );
		}
	}

	void Break( Collider2D col ){
		
		var block = col.gameObject.GetComponent<Block>();
		if( block && col.gameObject.layer == LayerMask.NameToLayer("Block") ){
			block.zibaku( true,damage );
		}
	}

	void OnTriggerEnter2D( Collider2D circle ){
		DecideExplosionType( circle );
	}

	void DecideExplosionType( Collider2D circle ){
		if( type == ExplosionType.LIGHT ){
			Light( circle );
		}else if( type == ExplosionType.BLEAK ){
			Light( circle );
			Break( circle );
		}
	}

	/// <summary>
	/// Scales a count of cells by 0.85, e.g. length 3 gives 2.55.
	/// </summary>
	public static float _blockColSize( int length ){
		return 0.85f * length;
	}
}
