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
		// Labels read the persisted flags, so they must be refreshed after each toggle.
		SELabel.text = SingletonMonoBehaviour<SoundManager>.Instance.EnabledSE ? "SE on" : "SE off";
		BGMLabel.text = SingletonMonoBehaviour<SoundManager>.Instance.EnabledBGM ? "BGM on" : "BGM off";
	}

	public void OnPushSEButton ()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.EnabledSE = !SingletonMonoBehaviour<SoundManager>.Instance.EnabledSE;
		LayoutVolumeLabel();
	}

	public void OnPushBGMButton ()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.EnabledBGM = !SingletonMonoBehaviour<SoundManager>.Instance.EnabledBGM;
		LayoutVolumeLabel();
	}

	public void OnPushRecommendButton ()
	{
		OsAdapter.showInstallAlertWithUrl();
	}

	public void OnPushHowtoButton ()
	{
		// Guards against loading a second additive copy of the dialog.
		if (FindObjectOfType<HowtoDialog>() != null) {
			return;
		}
		Application.LoadLevelAdditive("HowtoDialog");
	}
}
