/*
 * Fades every child sprite and text from full alpha to zero over fadeTime seconds, and can destroy
 * the object when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fadeout : MonoBehaviour {

	public bool destroyWhenEnd;
	public float fadeTime = 1.0f;
	private float currentRemainTime;



	// Use this for initialization
	void Start () {
		// Read in Start, so a fadeTime set right after AddComponent, as Food does, still applies.
		currentRemainTime = fadeTime;
	}

	// Update is called once per frame
	void Update () {

		currentRemainTime -= Time.deltaTime;
		if (currentRemainTime <= 0 && destroyWhenEnd){
			Destroy(gameObject);
			return;
		}

		// With fadeTime 0.3, after 0.15 s the alpha is 0.5.
		float alpha = currentRemainTime / fadeTime;

		foreach(SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>()){
			Color color = renderer.color;
			color.a = alpha;
			renderer.color = color;
		}

		foreach(Text text in GetComponentsInChildren<Text>()){
			Color color = text.color;
			color.a = alpha;
			text.color = color;
		}
		
	}
}
