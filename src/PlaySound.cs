/*
 * Plays the attached AudioSource when called and does nothing if there is none.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

	public void SoundPlay(){
		if (GetComponent<AudioSource>()){
			GetComponent<AudioSource>().Play();
		}
	}
}
