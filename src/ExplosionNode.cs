/*
 * One step of a spreading blast. When delay runs out, the node acts once on the grid cell at
 * position + moveposition, revealing the block there in open mode or damaging it otherwise. If the
 * blast passes and length remains, it places a pooled starter at that cell to carry the spread one
 * cell further. After that it returns itself to its pooler.
 */
using UnityEngine;

public class ExplosionNode : MonoBehaviour {
	public Vector3 position;
	public Vector3 moveposition;

	public float lifeTime;
	public float delay;
	public float explodeDelay;
	public int length = 1;
	int step;
	public int parentID;
	public bool isOpen;
	public bool isStraight;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		delay -= Time.deltaTime;
		if( delay < 0 ){
			if( length > 0 ){
				Vector3 nodePosition = position + moveposition;
				bool isNew = false;
				
				Block block = SingletonMonoBehaviour<ShootUpManager>.Instance.GetPositionBlock(nodePosition);
				if( block != null){
					if( isOpen ){
						isNew = true;
						if( block.isHide ){
							block.setHide(false);
						}
					}else{
						/* 相殺判定 */
						if( block.gameObject.layer == LayerMask.NameToLayer("Block") ){
							// Block type and parentID are compared modulo 100. A match calls
							// zibaku with -1 and a mismatch with 1, and zibaku's result decides
							// whether the blast goes on.
							if( block.BlockType % 100 == (parentID % 100 )){
								isNew = block.zibaku( true,-1 );
							}else {
								isNew = block.zibaku( true,1 );	//Hit different volleys
							}
						}else {
							isNew = true;
						}
						
						if( isNew == false ){
							if( block.breakType == Block.BreakType.NOBREAK ){
								// Length 0 becomes -1 after the decrement below, so on the next
								// frame the else branch returns the node to the pool.
								length = 0;
							}
						}
					}
				}else {
					isNew = true;
				}
				length--;
				

				if( isNew && length > 0 ){
					var obj = SingletonMonoBehaviour<ExplodeStarterPooler>.Instance.New( nodePosition );
					if( obj != null){
						obj.transform.parent = this.transform.parent;
						obj.transform.localPosition = new Vector2(0,0);
						obj.GetComponent<ExplosionStarter>().isOpen = this.isOpen;
						obj.GetComponent<ExplosionStarter>().isStraight = this.isStraight;
						obj.GetComponent<ExplosionStarter>().blockPositon = nodePosition;
						obj.GetComponent<ExplosionStarter>().length = this.length;
						obj.GetComponent<ExplosionStarter>().isStraight = this.isStraight;
						obj.GetComponent<ExplosionStarter>().delay		 = this.explodeDelay;
						obj.GetComponent<ExplosionStarter>().explodeDelay = this.explodeDelay;
						obj.GetComponent<ExplosionStarter>().parentID = this.parentID;
						
						// Reached only when a starter was placed. Otherwise the node stays active
						// and repeats this step on later frames, with length one lower each time,
						// until length drops to 0 or below.
						SingletonMonoBehaviour<ExplosionNodePooler>.Instance.Delete(gameObject);
					}
				}
			}else {
				SingletonMonoBehaviour<ExplosionNodePooler>.Instance.Delete(gameObject);
				
			}
		}
	}
}
