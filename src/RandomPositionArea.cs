/*
 * Returns a random point whose x and y lie between the RectTransform's offsetMin and offsetMax
 * values, with z zero.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RandomPositionArea : MonoBehaviour {

	public Vector3 GetRandomPosition () {
		RectTransform rectTransform = GetComponent<RectTransform>();
		
		float x = Random.Range(rectTransform.offsetMin.x, rectTransform.offsetMax.x);
		float y = Random.Range(rectTransform.offsetMin.y, rectTransform.offsetMax.y);
		
		Vector3 pos = new Vector3(x, y);
		
		return pos;
	}
}
