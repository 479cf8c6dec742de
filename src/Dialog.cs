using UnityEngine;

public class Dialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// With no Main Camera anywhere in the loaded scenes, this switches to GameScene.
		if (GameObject.Find("Main Camera") == null){
			Application.LoadLevel("GameScene");
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void WillClose(){
		FindObjectOfType<SceneManager>().WillDialogClose(this);
	}
}
