/*
 * Applies the serialized sorting layer name and order to this object's Renderer at Start, with
 * defaults of Default and 0.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {

	[SerializeField]
	int _sortingOrder;

	[SerializeField]
	string _sortingLayerName = "Default";

	// Use this for initialization
	void Start () {
	
		GetComponent<Renderer>().sortingLayerName = _sortingLayerName;
		GetComponent<Renderer>().sortingOrder = _sortingOrder;
	}
}
