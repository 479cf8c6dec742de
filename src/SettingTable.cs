/*
 * Settings screen that flips the SE and BGM flags on SoundManager and redraws their on/off labels
 * after each flip; it also opens the recommendation alert or the how-to dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingTable : MonoBehaviour
{
	public Text SELabel;
	public Text BGMLabel;

	void Start ()
	{
		LayoutVolumeLabel();
	}
	
	void Update ()
	{
	}

	private void LayoutVolumeLabel ()
	{
		SELabel.text = SoundManager.Instance.EnabledSE ? "SE on" : "SE off";
		BGMLabel.text = SoundManager.Instance.EnabledBGM ? "BGM on" : "BGM off";
	}

	public void OnPushSEButton ()
	{
		SoundManager.Instance.EnabledSE = !SoundManager.Instance.EnabledSE;
		LayoutVolumeLabel();
	}

	public void OnPushBGMButton ()
	{
		SoundManager.Instance.EnabledBGM = !SoundManager.Instance.EnabledBGM;
		LayoutVolumeLabel();
	}

	public void OnPushRecommendButton ()
	{
		OsAdapter.showInstallAlertWithUrl();
	}

	public void OnPushHowtoButton ()
	{
		// The how-to scene is added on top of this one, so an open copy blocks a second.
		if (FindObjectOfType<HowtoDialog>() != null) {
			return;
		}
		Application.LoadLevelAdditive("HowtoDialog");
	}
}
