// Replacement for GoKit's positionTo (a tween library not served as a package): moves the transform
// to the end point over the duration, in a straight line.
using System.Collections;
using UnityEngine;

public static class GoKitExtensions
{
	public static void positionTo(this Transform transform, float duration, Vector3 end, bool isRelative)
	{
		PlayerLoop.StartCoroutine(transform, Tween(transform, duration, isRelative ? transform.position + end : end));
	}

	static IEnumerator Tween(Transform transform, float duration, Vector3 end)
	{
		Vector3 start = transform.position;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			transform.position = start + (end - start) * (t / duration);
			yield return null;
		}
		transform.position = end;
	}
}
