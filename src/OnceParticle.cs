/*
 * Emits one particle every 0.1 s, emitCount times, through a coroutine that starts a fresh copy of
 * itself each step. It then turns emission off, waits one start lifetime so live particles fade,
 * and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class OnceParticle : MonoBehaviour {

	public int emitCount = 5;
	public bool isEmit = true;

	// Use this for initialization
	void Start () {
		StartCoroutine(Emit());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Emit ()
	{
		if (particleSystem) {
			if (isEmit) {
				particleSystem.Emit (1);
				yield return new WaitForSeconds (0.1f);
				emitCount--;
				if (emitCount <= 0) {
						particleSystem.enableEmission = false;
						yield return new WaitForSeconds (particleSystem.startLifetime);
						GameObject.Destroy (this.gameObject);				
				} else {
						// Each step is a new coroutine. With emitCount 5 there are five emits over
						// 0.5 s, then the lifetime wait.
						StartCoroutine (Emit());
				}
			} else {
				yield return new WaitForSeconds (0.1f * emitCount);
				particleSystem.enableEmission = false;
				yield return new WaitForSeconds (particleSystem.startLifetime);
				GameObject.Destroy (this.gameObject);
			}
		} else {
			yield return new WaitForSeconds (0.1f * emitCount);
			GameObject.Destroy (this.gameObject);
		}
	}

	
}
