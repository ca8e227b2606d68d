using UnityEngine;

/// <summary>
/// Holds the three card slot arrays, filled in the inspector.
/// </summary>
public class Footer : MonoBehaviour {

	public GameObject[] cardLeft;
	public GameObject[] cardCenter;
	public GameObject[] cardRight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ObjectFind() {
	}
}
