/*
 * Raises the sprite's sorting order as y falls, so lower objects draw in front.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class DepthOrder : MonoBehaviour {
   int defaultOrder;

   public Transform TargetTransform;

	void Start () {
      defaultOrder = GetComponent<SpriteRenderer>().sortingOrder;
	}
	
	void Update () {
      var t = TargetTransform != null ? TargetTransform : transform;
      // Each unit of y counts as 10 orders: y=1990 adds 100 to the starting order.
      GetComponent<SpriteRenderer>().sortingOrder = (int)(defaultOrder + (2000 - t.position.y) * 10);
	}
}
