/*
 * Plays a click sound and spawns an effect when a pointer presses an interactable Button on this
 * object, then marks the event used.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EffectButton : MonoBehaviour , IPointerDownHandler{
	public GameObject buttonEffectPrefab;

	public void OnPointerDown(PointerEventData eventData){

		// An event already consumed by another handler is skipped, so one press never fires two
		// effects.
		if (eventData.used){
			return;
		}
		//on down
		if (GetComponent<Button>() == null || !GetComponent<Button>().interactable){
			return;
		}

		if (GetComponent<AudioSource>()){
			ShotSE.InstantiateSe(GetComponent<AudioSource>().clip);
		}

		if (buttonEffectPrefab){
			Instantiate(buttonEffectPrefab, transform.position, Quaternion.identity);
		}
		eventData.Use();
	}

}
