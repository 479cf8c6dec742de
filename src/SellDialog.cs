/*
 * When the sell dialog opens, it prices the current face and accessory pairing from their rarity
 * data and the pet's level, and shows the sale message. It then plays a sound, credits the money
 * and resets the save to an empty pet before saving. The sale happens once, in Start; the close
 * button only animates the dialog out and tells SellChara to end.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellDialog : MonoBehaviour
{
	public Text MessageLabel;

	void Start ()
	{
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		CharaData faceData = LevelingData.Instance.GetCharaData(faceId);
		CharaData acceData = LevelingData.Instance.GetCharaData(acceId);
		// Missing chara data leaves the label, the money and the save untouched.
		if (faceData == null || acceData == null) {
			return;
		}

		RareData faceRare = LevelingData.Instance.GetRareData(faceData.rare);
		RareData acceRare = LevelingData.Instance.GetRareData(acceData.rare);
		string name = LevelingData.Instance.GetCharaName(faceData.id, acceData.id);

		int price = 0;
		// A matching pair pays four times one price, e.g. price 100 at level 3 gives 100*4*2 =
		// 800; a mixed pair of 100 and 50 gives 150*2 = 300, and level 1 always gives 0.
		if (faceData.id == acceData.id) {
			price = faceRare.price * 4 * (GameData.Instance.saveData.level - 1);
		} else {
			price = (faceRare.price + acceRare.price) * (GameData.Instance.saveData.level - 1);
		}
		MessageLabel.text = string.Format("{0}を\n{1:###,#0}銭で売ったよ！\n\nさぁ、また新しい\nゆっくりを育てましょう！",name ,price);

		ShotSE.InstantiateSe("Sounds/sell");
		GoogleAnalytics.Client.SendEventHit ("GameSell", GameData.Instance.saveData.faceId.ToString("N3"), GameData.Instance.saveData.acceId.ToString("N3"), 1);
		
		// 更新
		GameData.Instance.saveData.money += price;
		// Name and price were computed above, before these fields are cleared.
		GameData.Instance.saveData.faceId = 0;
		GameData.Instance.saveData.acceId = 0;
		GameData.Instance.saveData.level = 1;
		GameData.Instance.saveData.ateFoods.Clear();
		GameData.Instance.Save();
	}

	void Update ()
	{
	}

	public void OnPushCloseButton ()
	{
		GetComponent<Animator>().SetTrigger("Close");
		FindObjectOfType<SellChara>().End();
	}
}
