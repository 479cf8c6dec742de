/*
 * One shop entry for a sweet: Start finds its data, and Layout shows it either as locked
 * (silhouette, unlock price, make button) or as buyable (buy price, put button). Making spends the
 * unlock price and redraws the row as buyable. Putting asks for confirmation through OsAdapter,
 * then spends the buy price, records the sweet and its start times and reloads the room. Button
 * states follow the saved money every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRow : MonoBehaviour
{
	public Text DescriptionLabel;
	public Text PriceLabel;
	public Button MakeButton;
	public Button PutButton;
	public Image SweetImage;

	/// <summary>
	/// Set by ShopTable after the row is created and before Start runs; Start matches it against
	/// sweet ids.
	/// </summary>
	public int Row;

	private SweetData sweetData = null;

	// Use this for initialization
	void Start ()
	{
		// If several entries match, the last one wins.
		foreach (SweetData data in LevelingData.Instance.sweetDatas.datas) {
			if (data.id == Row) {
				sweetData = data;
			}
		}
		Layout();
	}
	
	void Update ()
	{
		// Rechecked each frame because money can change while the shop is open.
		MakeButton.interactable = (GameData.Instance.saveData.money >= sweetData.unlockPrice);
		PutButton.interactable = (GameData.Instance.saveData.money >= sweetData.buyPrice);
	}

	private void Layout ()
	{
		SweetImage.sprite = GetSweetSprite(sweetData.id);
		// Sweets with no unlock price count as unlocked without a saved flag.
		if (GameData.Instance.saveData.GetSweetUnlock(sweetData.id) || sweetData.unlockPrice == 0) {
			DescriptionLabel.text = sweetData.description;
			PriceLabel.text = string.Format("{0}\n銭", sweetData.buyPrice);
			Color color;
			Color.TryParseHexString("A8A81BFF", out color);
			PriceLabel.color = color;
			MakeButton.gameObject.SetActive(false);
			PutButton.gameObject.SetActive(true);
			SweetImage.color = Color.white; 
		}
		else {
			DescriptionLabel.text = sweetData.lockDescription;
			PriceLabel.text = string.Format("{0}\n銭", sweetData.unlockPrice);
			Color color;
			Color.TryParseHexString("F55D99FF", out color);
			PriceLabel.color = color;
			MakeButton.gameObject.SetActive(true);
			PutButton.gameObject.SetActive(false);
			SweetImage.color = Color.black; 
		}
		MakeButton.interactable = (GameData.Instance.saveData.money >= sweetData.unlockPrice);
		PutButton.interactable = (GameData.Instance.saveData.money >= sweetData.buyPrice);
	}

	public void OnPushPutButton ()
	{
		if (GameData.Instance.saveData.money < sweetData.buyPrice) {
			return;
		}

		// A non-zero sweetId means a sweet is already placed, so the prompt warns that it will be
		// replaced.
		if (GameData.Instance.saveData.sweetId == 0) {
			OsAdapter.showSelectDialog(
				"あまあまを置く",
				"あまあまを置くには「銭」を消費します。よろしいですか？",
				"置く",
				"キャンセル",
				(bool yes) => {
					if (yes) {
						PutSweet ();
					}
				},
				true
			);
		} else {
			OsAdapter.showSelectDialog(
				"あまあまを置く",
				"既に置かれているあまあまが消えて新しいあまあまが置かれます。あまあまを置くには「銭」を消費します。よろしいですか？",
				"置く",
				"キャンセル",
				(bool yes) => {
					if (yes) {
						PutSweet ();
					}
				},
				true);
		}

	}

	public void PutSweet ()
	{
		GameData.Instance.saveData.money -= sweetData.buyPrice;
		GameData.Instance.saveData.sweetId = sweetData.id;
		// Both timers restart so SweetManager counts the new sweet's duration and food interval
		// from now.
		GameData.Instance.saveData.lastSweetTime.Time = System.DateTime.Now;
		GameData.Instance.saveData.lastPopFoodTime.Time = System.DateTime.Now;
		GameData.Instance.Save();
		Application.LoadLevel("RoomScene");
		GoogleAnalytics.Client.SendEventHit ("Game", "PutSweet", GameData.Instance.saveData.sweetId.ToString("N3"), 1);
	}

	public void OnPushMakeButton ()
	{
		if (GameData.Instance.saveData.money < sweetData.unlockPrice) {
			return;
		}

		GameData.Instance.saveData.money -= sweetData.unlockPrice;
		GameData.Instance.saveData.SetSweetUnlock(sweetData.id, true);
		GameData.Instance.Save();

		// Redrawing swaps the make button for the put button.
		Layout();
	}
		
	private Sprite GetSweetSprite(int sweetId)
	{
		// Ids are padded to two digits, e.g. id 5 loads Images/Sweets/sweet05.
		Sprite sprite = Resources.Load<Sprite>(string.Format("Images/Sweets/sweet{0:00}", sweetId));
		return sprite;
	}
}
