/*
 * A Button whose raycast filter always rejects, so pointer events never reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IgnoreTouch : Button ,ICanvasRaycastFilter {
	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera){
		//if true touchable
		return false;
	}
}
