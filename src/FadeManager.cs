using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen out, loads a scene, then fades back in. Kept across scenes.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager> {

	// 画面を覆う黒の不透明度（0で透明、1で真っ黒）
	public float fadeAlpha = 0;

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void LoadLevel(string scene, float interval) {
		StartCoroutine(fadeAndLoad(scene, interval));
	}

	IEnumerator fadeAndLoad(string scene, float interval) {
		// フェードアウト
		for (float t = 0; t < interval; t += Time.deltaTime) {
			fadeAlpha = t / interval;
			yield return null;
		}
		fadeAlpha = 1;

		Application.LoadLevel(scene);
		yield return null;

		// フェードイン
		for (float t = 0; t < interval; t += Time.deltaTime) {
			fadeAlpha = 1 - t / interval;
			yield return null;
		}
		fadeAlpha = 0;
	}
}
