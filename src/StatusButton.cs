/*
 * Opens the pet dialog on top of the scene unless one is already open.
 */
using UnityEngine;

public class StatusButton : MonoBehaviour
{
	public void OnPushStatusButton ()
	{
		if (FindObjectOfType<PetDialog>() != null) {
			return;
		}
		Application.LoadLevelAdditive("PetDialog");
	}
}
