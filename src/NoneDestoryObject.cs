/*
 * Keeps its game object alive across scene loads from its first frame on.
 */
using UnityEngine;

public class NoneDestoryObject : MonoBehaviour {	// チュートリアル基礎
	
	void Start () {
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	}
}
