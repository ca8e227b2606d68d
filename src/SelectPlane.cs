using UnityEngine;

/// <summary>
/// Attached to each list node so that PlaneSelecter can read which plane it shows.
/// </summary>
public class SelectPlane : MonoBehaviour {

	public PlaneManager.PlaneData planeData;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
