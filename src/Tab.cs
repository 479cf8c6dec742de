/*
 * Tab bar that switches between the room, shop, collection, unlock and setting scenes. The tab of
 * the loaded scene is disabled in Start, and a pushed tab is disabled as its load is requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour
{
	public Button RoomButton;
	public Button ShopButton;
	public Button CollectionButton;
	public Button UnlockButton;
	public Button SettingButton;

	void Start ()
	{
		// Matched by scene name; a scene with none of these five names leaves every tab enabled.
		if (Application.loadedLevelName == "RoomScene") {
			RoomButton.interactable = false;
		}
		if (Application.loadedLevelName == "ShopScene") {
			ShopButton.interactable = false;
		}
		if (Application.loadedLevelName == "CollectionScene") {
			CollectionButton.interactable = false;
		}
		if (Application.loadedLevelName == "UnlockScene") {
			UnlockButton.interactable = false;
		}
		if (Application.loadedLevelName == "SettingScene") {
			SettingButton.interactable = false;
		}
	}

	void Update ()
	{
	}

	public void OnPushRoomButton ()
	{
		Application.LoadLevel("RoomScene");
		RoomButton.interactable = false;
	}

	public void OnPushShopButton ()
	{
		Application.LoadLevel("ShopScene");
		ShopButton.interactable = false;
	}

	public void OnPushCollectionButton ()
	{
		Application.LoadLevel("CollectionScene");
		CollectionButton.interactable = false;
	}

	public void OnPushUnlockButton ()
	{
		Application.LoadLevel("UnlockScene");
		UnlockButton.interactable = false;
	}

	public void OnPushSettingButton ()
	{
		Application.LoadLevel("SettingScene");
		SettingButton.interactable = false;
	}
}
