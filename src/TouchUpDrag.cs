/*
 * Tells a tap from a drag: a press that moves farther than DragThreshold from where it began fires
 * OnDragOut once. Releasing fires OnTouchUpInside only when no drag-out happened during that
 * press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Serializable so the inspector can show and wire these events.
/// </summary>
[System.Serializable]
public class OnTouchUpInsideEvent : UnityEvent { }

[System.Serializable]
public class OnDragOutEvent : UnityEvent { }

public class TouchUpDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	public OnDragOutEvent OnDragOut;
	public OnTouchUpInsideEvent OnTouchUpInside;
	public float DragThreshold = 20f;

	bool DidDragOut = false;

	public void OnPointerDown (PointerEventData eventData)
	{
		Debug.Log ("down");
		// Cleared on each press so one drag-out doesn't block later taps.
		DidDragOut = false;
	}

	public void OnDrag (PointerEventData eventData)
	{
		Debug.Log ("drag");
		// Squared distances avoid a square root: a threshold of 20 compares against 400.
		var deltaSquare = (eventData.position - eventData.pressPosition).sqrMagnitude;
		if (!DidDragOut && deltaSquare > DragThreshold * DragThreshold)
		{
			DidDragOut = true;
			this.OnDragOut.Invoke ();
			Debug.Log ("dragout");
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (!DidDragOut)
		{
			this.OnTouchUpInside.Invoke ();
		}
	}
}
