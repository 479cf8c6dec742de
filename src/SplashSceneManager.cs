using System.Collections;
using UnityEngine;

public class SplashSceneManager : SceneManager {
	// Use this for initialization
	IEnumerator Start () {
		// Holds the splash for two seconds, then hands TitleScene to FadeManager.
		yield return new WaitForSeconds(2.0f);
		FadeManager.Instance.LoadLevel("TitleScene", 0.1f);
	}

	// Update is called once per frame
	void Update () {
	}
}
