/*
 * Places sweet 2 with fresh timers, back-dating the food clock ten minutes so up to ten minutes of
 * food intervals are already due; nothing is saved here.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
	public void OnPushRoomTabButton ()
	{
		GameData.Instance.saveData.sweetId = 2;
		GameData.Instance.saveData.lastSweetTime.Time = System.DateTime.Now;
		GameData.Instance.saveData.lastPopFoodTime.Time = System.DateTime.Now.AddMinutes(-10);
	}
}
