/*
 * Builds the shop list for one rarity tab: the selected rarity's star button is disabled and old
 * rows are destroyed. A ShopRow is then created for each sweet of that rarity that has a buy price
 * and no special unlock condition. The chosen tab is saved, so it persists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTable : MonoBehaviour
{
	public GameObject RowPrefab;
	public Button[] StarButtons;

	void Start ()
	{
		LayoutTable();
	}

	public void OnPushStarButton(int rare)
	{
		GameData.Instance.saveData.shopTabRare = rare;
		GameData.Instance.Save();
		LayoutTable();
	}

	private void LayoutTable()
	{
		// Needs at least eight star buttons; button i stands for rarity i+1.
		for (int i = 0; i < 8; i++) {
			int rare = i + 1;
			Button button = StarButtons[i];
			button.interactable = (rare != GameData.Instance.saveData.shopTabRare);
		}

		// 初期化
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
		
		for (int index = 0; index < LevelingData.Instance.sweetDatas.datas.Count; index++) {
			if (LevelingData.Instance.sweetDatas.datas[index].buyPrice == 0) {
				// 買えない
				continue;
			}

			if (LevelingData.Instance.sweetDatas.datas[index].rare != GameData.Instance.saveData.shopTabRare) {
				// 現在表示してるレアじゃない
				continue;
			}

			if (LevelingData.Instance.sweetDatas.datas[index].unlockOrderFaceId != 0 || LevelingData.Instance.sweetDatas.datas[index].unlockOrderNum != 0) {
				// 特殊開放条件がある場合は表示しない
				continue;
			}

			GameObject row = Instantiate(RowPrefab);
			// The row gets the sweet's position in the list.
			row.GetComponent<ShopRow>().Row = index;
			row.transform.SetParent(transform);
		}
	}
}
