/*
 * Removes its game object at startup in non-debug builds.
 */
using UnityEngine;

public class DebugObject : MonoBehaviour {
	
   void Awake () {
      if(!Debug.isDebugBuild) {
         Destroy(gameObject);
      }
   }
}
