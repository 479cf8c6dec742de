/*
 * Shows the level-up dialog. It draws the saved face and accessory pair, writes the level and the
 * pair's combined name into the message, and picks a star sprite from the two rarities. Closing
 * first raises a review prompt once more than ten collection entries are unlocked. It then plays
 * the close animation and destroys the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EvolutionDialog : MonoBehaviour {

	public SpriteRenderer CharaBack;
	public SpriteRenderer CharaFace;
	public SpriteRenderer CharaPupil;
	public SpriteRenderer CharaEye;
	public SpriteRenderer CharaMouth;
	public SpriteRenderer CharaFront;
	public SpriteRenderer Star;
	public Text Message;

	// Use this for initialization
	void Start () {
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		LayoutChara();

		//成長
		CharaData faceCharaData = LevelingData.Instance.GetCharaData(faceId);
		CharaData acceCharaData = LevelingData.Instance.GetCharaData(acceId);
		// If either id has no table row, the message and star stay as authored in the prefab.
		if (faceCharaData == null || acceCharaData == null){
			return;
		}
		string name = LevelingData.Instance.GetCharaName(faceCharaData.id, acceCharaData.id);
		this.Message.text = string.Format("ゆっくりは成長して\nレベル{0}\n{1}\nになった！", GameData.Instance.saveData.level, name);

		//星
		int rare = (int)((faceCharaData.rare + acceCharaData.rare + 0.5f) / 2);
		// The star index averages the two rarities and truncates: rarities 3 and 4 give (3 + 4 +
		// 0.5) / 2 = 3.75, so star03 is loaded.
		Star.sprite = GetStarSprite(rare);
	}

	public void OnPushCloseButton(){
		int unlockfaceNum = 0;
		// Counts every true flag across all nested unlock lists.
		foreach(List<bool> list in GameData.Instance.saveData.collectionUnlocks){
			foreach(bool unlock in list){
				if (unlock){
					unlockfaceNum++;
				}
			}
		}
		if (unlockfaceNum > 10){
			OsAdapter.showReviewAlert("レビューのお願い",
										"ゲームをお楽しみいただけていますか？ゆっくりあつめではキャラを追加してのアップデートを予定しています。☆５レビューとともに是非追加して欲しいキャラをレビューに書き込んで下さい！リクエストキャラが次のアップデートで追加されるかも？！",
										"レビューする", "しない", "今日はしない", (bool reviewd) => {
											if (reviewd){
												GoogleAnalytics.Client.SendEventHit("Review",
																		"Review",
																		"Evolution", 1);
												//remove cool time
												GameData.Instance.saveData.lastPopFoodTime.Time = System.DateTime.Now.AddMinutes(-10000);
											}
										});
		}

		GetComponent<Animator>().SetTrigger("Close");
		// The half-second delay lets the Close animation play before the object goes away.
		Destroy(gameObject, 0.5f);
	}

	public void LayoutChara(){
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		// Ids are zero-padded to two digits, so accessory 7 loads pet07-0 for the back and pet07-2
		// for the front, while the face uses suffix -1.
		CharaBack.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-0", acceId));
		CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
		CharaFront.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-2", acceId));
		// An accessory id with no table row keeps the pupil colour authored in the prefab.
		CharaData acceCharaData = LevelingData.Instance.GetCharaData(acceId);
		if (acceCharaData != null){
			CharaPupil.color = acceCharaData.GetPupilColor();
		}
		// Face id 0 hides the mouth and draws the back sprite at half scale.
		CharaMouth.enabled = (faceId != 0);
		CharaBack.transform.localScale = (faceId == 0) ? new Vector3(.5f, .5f) : new Vector3(1f, 1f);
	}

	private Sprite GetStarSprite(int rare){
		Sprite star = Resources.Load<Sprite>(string.Format("Images/star{0:00}", rare));
		return star;
	}
}
