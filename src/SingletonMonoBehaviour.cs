/*
 * Gives each T one lazily found shared instance, and creates a GameObject named after T when none
 * exists in the scene.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour{

	static T instance;

	public static T Instance {
		get {
			// Under Unity a destroyed instance compares equal to null, so the lookup runs again.
			if (instance == null){
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null){
					GameObject gameObj = new GameObject();
					gameObj.name = typeof(T).Name;
					gameObj.AddComponent<T>();
					instance = gameObj.GetComponent<T>();
				}
			}
			return instance;
		}
	}
}
