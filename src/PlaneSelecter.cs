/*
 * When a plane node's collider enters this trigger, makes its data the panel's selection.
 */
using UnityEngine;

public class PlaneSelecter : MonoBehaviour {

	void OnTriggerEnter( Collider col )
	{
		SelectPlane select = col.gameObject.GetComponent<SelectPlane>();
		if ( select )
		{
			PlaneSelectPanel.Instance.ChangePlaneData ( select.planeData );
		}
			
	}
}
