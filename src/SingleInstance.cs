/*
 * Keeps only the earlier object with a given name alive across scene loads; a later duplicate
 * destroys itself in Awake.
 */
using UnityEngine;

public class SingleInstance : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		foreach(GameObject go in FindObjectsOfType<GameObject>()){
			if (go == gameObject){
				continue;
			}
			if (go.name == gameObject.name){
				Destroy(this.gameObject);
				return;
			}
		}
		DontDestroyOnLoad(this.gameObject);
		return;
	}
}
