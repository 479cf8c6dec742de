/*
 * Base scene controller that loads the Static scene additively when no object named Static exists
 * yet.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	// Use this for initialization

	void Awake(){
		if (GameObject.Find("Static") == null){
			Application.LoadLevelAdditive("Static");
		}
	}

	public void WillDialogClose(Dialog dialog){
	}
}
