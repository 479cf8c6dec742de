/*
 * Shows the current pet in a dialog with its name, level, sale price and a star for its averaged
 * rarity, and offers closing or, after confirmation, selling through the SellScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetDialog : MonoBehaviour {
	public SpriteRenderer CharaBack;
	public SpriteRenderer CharaFace;
	public SpriteRenderer CharaPupil;
	public SpriteRenderer CharaEye;
	public SpriteRenderer CharaMouth;
	public SpriteRenderer CharaFront;

	public SpriteRenderer Star;

	public Text NameLabel;
	public Text PriceLabel;
	
	public Button SellButton;

	void Start(){

		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		
		// Sprites are laid out before the data check, so a missing chara row still shows the pet
		// but leaves the labels and star as authored.
		LayoutChara();

		// ステータス表示
		CharaData faceData = LevelingData.Instance.GetCharaData(faceId);
		CharaData acceData = LevelingData.Instance.GetCharaData(acceId);
		
		if(faceData == null || acceData == null){
			return;
		}

		RareData faceRare = LevelingData.Instance.GetRareData(faceData.rare);
		RareData acceRare = LevelingData.Instance.GetRareData(acceData.rare);


		int price = 0;
		
		string name = LevelingData.Instance.GetCharaName(faceData.id, acceData.id);

		// Matching ids price at price * 4 * (level - 1), others at the sum of both prices * (level
		// - 1), the same amounts Pet.Reset refunds.
		if(faceData.id == acceData.id){
			price = faceRare.price * 4 * (GameData.Instance.saveData.level - 1);
		}else{
			price = (faceRare.price + acceRare.price) * (GameData.Instance.saveData.level - 1);
		}

		NameLabel.text = string.Format ("{0}　レベル{1}", name, GameData.Instance.saveData.level);
		PriceLabel.text = string.Format ("現在の価格：{0:###,#0}銭", price);

		// Adds 0.5 and truncates: rare 2 and 3 give 5.5 / 2 = 2.75, so 2, while rare 3 and 3 give
		// 3.25, so 3.
		int rare = (int)((faceData.rare + acceData.rare + 0.5f)/2.0f);

		Star.sprite = GetStarSprite(rare);

		// At level 1 the price is 0, and selling is disabled.
		if(GameData.Instance.saveData.level <= 1){
			SellButton.interactable = false;
		}
	}

	// 閉じるボタン付加
	public void OnPushCloseButton() {
		GetComponent<Animator>().SetTrigger("Close");
	}

	// ゆっくりを売る
	public void OnPushSellButton() {
		OsAdapter.showSelectDialog("ゆっくりを売る", "売ったゆっくりは戻ってきません。本当にゆっくりを売ってよろしいですか？", "売る", "キャンセル", (bool answer) => {
			
			if(answer){
				// Only a confirmed answer leaves for the SellScene, with a 0.2 second fade.
				FadeManager.Instance.LoadLevel("SellScene", 0.2f);
			}
			
		}, true);
	}

	public void LayoutChara() {
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		
		CharaBack.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-0", acceId));
		CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
		CharaFront.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-2", acceId));
		
		// Uses the plain pupil colour here, while the room and sell scenes use the HDR one.
		// An accessory id with no table row keeps the pupil colour authored in the prefab.
		CharaData acceData = LevelingData.Instance.GetCharaData(acceId);
		if(acceData != null){
			CharaPupil.color = acceData.GetPupilColor();
		}
		
		CharaMouth.enabled = faceId != 0;
		
		CharaBack.transform.localScale = (faceId == 0 ? new Vector3(0.5f, 0.5f) : new Vector3(1f, 1f));
	}

	private Sprite GetStarSprite(int rare){

		// For example, rare 2 loads Images/star02.
		Sprite starSprite = Resources.Load<Sprite>("Images/star" + string.Format("{0:00}", rare));

		return starSprite;
	}
}
