/*
 * Closing only fires the Close animation trigger; nothing here destroys the object.
 */
using UnityEngine;

public class HowtoDialog : MonoBehaviour {

	public void OnPushCloseButton(){
		GetComponent<Animator>().SetTrigger("Close");
	}
}
