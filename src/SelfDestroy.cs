/*
 * Destroys its own GameObject when DestroySelf is called.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {
	public void DestroySelf(){
		Destroy(gameObject);
	}
}
