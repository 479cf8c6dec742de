/*
 * Keeps the SE and BGM on/off flags in PlayerPrefs, on by default, and applies them to the
 * Sounds/Sound mixer. Every flag change and Start call SetSoundVolume, which sets each group to 0
 * dB when on or -80 dB when off.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {

	public bool EnabledBGM {
		set {
			PlayerPrefs.SetInt("BGM", (value ? 1 : 0));
			SetSoundVolume();
		}
		get {
			int volumeInt = PlayerPrefs.GetInt("BGM", 1);
			return (volumeInt == 0 ? false : true);
		}
	}

	public bool EnabledSE {
		set {
			PlayerPrefs.SetInt("SE", (value ? 1 : 0));
			SetSoundVolume();
		}
		get {
			int volumeInt = PlayerPrefs.GetInt("SE", 1);
			return (volumeInt == 0 ? false : true);
		}
	}

	public float BGMVolume {
		set {
			// While BGM is off, the setter does nothing and the getter reports 0.
			if (EnabledBGM == false) {
				return;
			}
			AudioMixer masterMixer = Resources.Load<AudioMixer>("Sounds/Sound");
			// Maps 0..1 to -80..0 dB, e.g. 0.5 gives -40; the getter reverses it, (-40+80)/80 =
			// 0.5.
			masterMixer.SetFloat("BGMVolume", value * 80 - 80);
		}
		get {
			if (EnabledBGM == false) {
				return 0;
			}
			AudioMixer masterMixer = Resources.Load<AudioMixer>("Sounds/Sound");
			float volume = 0.0f;
			masterMixer.GetFloat("BGMVolume", out volume);
			return (volume + 80) / 80;
		}
	}

	public float BGMSellVolume {
		set {
			if (EnabledBGM == false) {
				return;
			}
			AudioMixer masterMixer = Resources.Load<AudioMixer>("Sounds/Sound");
			masterMixer.SetFloat("BGMSellVolume", value * 80 - 80);
		}
		get {
			if (EnabledBGM == false) {
				return 0;
			}
			AudioMixer masterMixer = Resources.Load<AudioMixer>("Sounds/Sound");
			float volume = 0.0f;
			masterMixer.GetFloat("BGMSellVolume", out volume);
			return (volume + 80) / 80;
		}
	}

	void Start ()
	{
		SetSoundVolume();
	}

	public static void SetSoundVolume()
	{
		AudioMixer masterMixer = Resources.Load<AudioMixer>("Sounds/Sound");
		// BGMSellVolume is not touched here.
		masterMixer.SetFloat("SEVolume", SoundManager.Instance.EnabledSE ? 0 : -80);
		masterMixer.SetFloat("BGMVolume", SoundManager.Instance.EnabledBGM ? 0 : -80);
	}
}
