using UnityEngine;
using System.Collections.Generic;
public class ExplosionNodePooler : SingletonMonoBehaviour<ExplosionNodePooler> {


	public int pooled = 0;
	List<ExplosionNode> poolList = new List<ExplosionNode>();


	/// <summary>
	/// Same reuse rules as ExplodeStarterPooler.New, keyed on the cell a node acts on (position +
	/// moveposition), but with no pre-filled entries, so the first calls always instantiate.
	/// </summary>
	public GameObject New( Vector2 blockPosition ){
		bool isNew = true;
		
		
		ExplosionNode free = null;
		foreach( var value in poolList ){
			
			if( value.gameObject.activeSelf == false ){
				if( free == null ){
					free = value;
				}
			}else if( (int)(value.position.x + value.moveposition.x) == (int)blockPosition.x && (int)(value.position.y + value.moveposition.y) == (int)blockPosition.y ){
				return null;
			}
		}
		if( free != null ){
			free.gameObject.SetActive(true);
			
			return free.gameObject;
		}
		

		if(isNew){
			var obj = ( GameObject )Instantiate(Resources.Load("Prefab/ExplosionNode" ) );
			if( obj != null ){
				poolList.Add( obj.GetComponent<ExplosionNode>() );
				pooled = poolList.Count;

				return obj;
				
			}
		}
		
		return null;
	}
	
	public void Delete( GameObject obj ){
		
		if( obj != null ){

			obj.SetActive(false);
			// Resetting the position to (-1,-1) keeps parked nodes from matching real cells.
			obj.GetComponent<ExplosionNode>().position.x = -1;
			obj.GetComponent<ExplosionNode>().position.y = -1;
			obj.transform.parent = this.transform;

		}
		
	}
	
}
