using UnityEngine;

/// <summary>
/// Waits for delay, then spreads nodes from its block position and returns itself to the pool in
/// the same frame.
/// </summary>
public class ExplosionStarter : MonoBehaviour {
	public float delay;
	public float explodeDelay;
	public int length = 1;
	public bool isOpen;
	public Vector3 blockPositon;
	public bool isStraight;
	public int parentID;
	// Use this for initialization
	void Start () {
	
	}

	void Awake(){

	}
	
	// Update is called once per frame
	void Update () {
		delay -= Time.deltaTime;
		if( delay < 0 ){
			Explode();
			SingletonMonoBehaviour<ExplodeStarterPooler>.Instance.Delete(gameObject);
		}
	}

	//どちらの方向に爆発するか
	void Explode(){
		if( isStraight ){
			// A straight blast spreads only upward, one cell per step.
			setBomb ( new Vector2( 0,1f ) );
		}else {
			// Otherwise, the directions come from ShootUpPlayer.relativePath for this column.
			foreach( var nodeVec in ShootUpPlayer.relativePath( (int)blockPositon.x ) ){
				setBomb ( nodeVec );
			}
		}
	}

	//実際に爆発寸前の状態をつくる
	void setBomb( Vector2 dvec ){
		// The pooler gets the target cell; the node stores the origin in position and the
		// direction in moveposition, whose sum the pooler checks for a node already there.
		var obj = SingletonMonoBehaviour<ExplosionNodePooler>.Instance.New( new Vector2( blockPositon.x,blockPositon.y ) + dvec );
		if( obj != null ){
			obj.transform.parent = this.transform.parent;
			ExplosionNode node = obj.GetComponent<ExplosionNode>();
			node.moveposition = dvec;
			node.explodeDelay = this.explodeDelay;
			node.length = this.length;
			node.position = blockPositon;
			node.isOpen = this.isOpen;
			node.isStraight = this.isStraight;
			node.parentID = this.parentID;
		}
	}
}
