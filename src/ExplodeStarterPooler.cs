using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools ExplosionStarter objects so a blast chain can spread without instantiating a new object
/// for every grid cell.
/// </summary>
public class ExplodeStarterPooler : SingletonMonoBehaviour<ExplodeStarterPooler> {


	public  int pooled = 0;
	 List<ExplosionStarter> poolList = new List<ExplosionStarter>();
	public void Awake(){
		// Ten starters are created up front, inactive and parked under this object with block
		// position (-1,-1), which matches no real grid cell.
		for( int cnt=0; cnt < 10; cnt++ ){
			var obj = ( GameObject )Instantiate(Resources.Load("Prefab/ExplosionStarter" ) );
			if( obj != null ){
				poolList.Add( obj.GetComponent<ExplosionStarter>() );
				obj.GetComponent<ExplosionStarter>().blockPositon.x = -1;
				obj.GetComponent<ExplosionStarter>().blockPositon.y = -1;
				obj.transform.parent = this.transform;
				obj.SetActive(false);
				pooled = poolList.Count;
			}
		}
	}


	public GameObject New( Vector2 blockPosition ){
		bool isNew = true;


		// The first inactive entry found is reused, once the whole pool was checked; an active
		// entry already at the same integer grid cell makes the request return null, so one cell
		// never gets two starters.
		ExplosionStarter free = null;
		foreach( var value in poolList ){
			
			if( value.gameObject.activeSelf == false ){
				if( free == null ){
					free = value;
				}
			}else if( (int)value.blockPositon.x == (int)blockPosition.x && (int)value.blockPositon.y == (int)blockPosition.y ){
				return null;
			}
		}
		if( free != null ){
			free.gameObject.SetActive(true);
			
			return free.gameObject;
		}

		if(isNew){
			// When every pooled entry is active, a new starter is added to the pool and is never
			// deactivated here.
			var obj = ( GameObject )Instantiate(Resources.Load("Prefab/ExplosionStarter" ) );
			if( obj != null ){
				poolList.Add( obj.GetComponent<ExplosionStarter>() );
				pooled = poolList.Count;
				return obj;
				
			}
		}

		return null;
	}
	
	/// <summary>
	/// Resetting the position to (-1,-1) keeps a parked starter from blocking a later request for
	/// its old cell.
	/// </summary>
	public void Delete( GameObject obj ){

		if( obj != null ){
			obj.SetActive(false);
			obj.GetComponent<ExplosionStarter>().blockPositon.x = -1;
			obj.GetComponent<ExplosionStarter>().blockPositon.y = -1;
			obj.transform.parent = this.transform;
		}

	}
}
