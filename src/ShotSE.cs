/*
 * Plays a one-off sound effect: InstantiateSe builds an object whose AudioSource is routed to the
 * mixer's SE group, so the SE toggle applies. Start then plays the clip and destroys the object
 * once the clip's length has passed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class ShotSE : MonoBehaviour
{
	IEnumerator Start ()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.Play();
		yield return new WaitForSeconds(audioSource.clip.length);
		Destroy(gameObject);
	}

	public static ShotSE InstantiateSe (string soundPath)
	{
		AudioClip audioClip = Resources.Load<AudioClip>(soundPath);
		// A missing resource yields null and creates no object.
		if (audioClip == null) {
			return null;
		}
		return InstantiateSe(audioClip);
	}

	public static ShotSE InstantiateSe (AudioClip audioClip)
	{
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<ShotSE>();
		gameObject.AddComponent<AudioSource>();
		// Kept across loads so a sound started just before a scene change can finish.
		GameObject.DontDestroyOnLoad(gameObject);
		
		UnityEngine.Audio.AudioMixer masterMixer = Resources.Load<UnityEngine.Audio.AudioMixer>("Sounds/Sound");
		AudioSource audioSource = gameObject.GetComponent<AudioSource>();
		audioSource.clip = audioClip;
		audioSource.outputAudioMixerGroup = masterMixer.FindMatchingGroups("SE")[0];
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		return gameObject.GetComponent<ShotSE>();
	}
}
