/*
 * Plays the sell scene: after laying out the pet it fades the room BGM out, raises the sell BGM,
 * shows a random voice line, then a fading shock image and the sweet tied to the pet's face, and
 * finally opens SellDialog additively. End reverses the music, waits until no SellDialog remains,
 * returns to RoomScene and requests an interstitial ad. The money label is refreshed every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SellChara : MonoBehaviour {

	public Text NameLabel;

	public Text LevelLabel;

	public Text MoneyLabel;

	public SpriteRenderer CharaFace;
	public SpriteRenderer CharaBack;
	public SpriteRenderer CharaFront;
	public SpriteRenderer CharaPupil;
	
	public SpriteRenderer CharaEye;
	public SpriteRenderer CharaMouth;

	public SpriteRenderer VoiceImage;
	public Text VoiceLabel;
	
	public SpriteRenderer ShockVoiceImage;
	public SpriteRenderer SweetImage;

	/// <summary>
	/// Runs as a coroutine whose waits set the pacing: a 0.5 second fade, 1.5 seconds to the voice,
	/// 7 more to the shock, and 5 more to the dialog.
	/// </summary>
	IEnumerator Start(){

		LayoutPetChara();
		
		LayoutStatus();
		
		// BGMを徐々に小さくする
		float duration = 0.5f;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			SoundManager.Instance.BGMVolume = 1 - t / duration;
			
			yield return new WaitForEndOfFrame();
		}
		// The sell BGM jumps to full volume once the room BGM reaches silence.
		SoundManager.Instance.BGMSellVolume = 1;


		yield return new WaitForSeconds (1.5f);

		VoiceLabel.text = GetRandomVoiceString ();
		VoiceImage.gameObject.SetActive (true);

		yield return new WaitForSeconds (7f);

		// しょっく！
		ShockVoiceImage.gameObject.SetActive (true);
		ShockVoiceImage.gameObject.AddComponent<Fadeout>();
		ShockVoiceImage.GetComponent<Fadeout>().fadeTime = 1f;

		// There is no break, so if several sweets match the face id the last one sets the image
		// and name; with none, both keep their earlier values.
		foreach(SweetData sweetData in LevelingData.Instance.sweetDatas.datas){
			
			if(sweetData.foodId == GameData.Instance.saveData.faceId){
				SweetImage.sprite = Resources.Load<Sprite> (string.Format("Images/Sweets/sweet{0:00}", sweetData.id));
				NameLabel.text = sweetData.name;
			}
			
		}

		yield return new WaitForSeconds (5.0f);

		// ダイアログ出現
		Application.LoadLevelAdditive("SellDialog");

	}
	
	/// <summary>
	/// Redrawn every frame, so any change to saved money shows at once.
	/// </summary>
	void Update(){
		MoneyLabel.text = string.Format ("{0:###,#0}",  GameData.Instance.saveData.money);
	}

	public void End(){
		
		StartCoroutine ("end");
	}
	
	IEnumerator end(){
		// BGMを徐々に小さくする
		float duration = 0.5f;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			SoundManager.Instance.BGMSellVolume = 1 - t / duration;
			
			yield return new WaitForEndOfFrame();
		}
		
		// BGMを徐々に大きくする
		for (float t = 0; t < duration; t += Time.deltaTime) {
			SoundManager.Instance.BGMVolume = t / duration;
			
			yield return new WaitForEndOfFrame();
		}

		// Polls each frame until no SellDialog object is found, so the room loads only after the
		// dialog closes.
		while(GameObject.FindObjectOfType<SellDialog>() != null){
			yield return new WaitForEndOfFrame();
		}

		FadeManager.Instance.LoadLevel("RoomScene", 0.2f);
		
		AdfurikunUtility.instance.showIntersAd(null, 0);
	}

	////////////////////  PUBLIC METHOD  ////////////////////
	
	public void LayoutPetChara() {
		// Unlike the room pet's layout, the back sprite's scale is left as authored.
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;

		
		CharaBack.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-0", acceId));
		CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
		CharaFront.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-2", acceId));
		
		CharaPupil.color = GetCurrentAcceCharaData().GetHDRPupilColor();

		CharaMouth.enabled = (faceId != 0);
	}
	
	/// <summary>
	/// Uses the same label formats as the room pet: five points per eaten food against the level's
	/// exp.
	/// </summary>
	public void LayoutStatus () {
		CharaData faceData = GetCurrentFaceCharaData();
		CharaData acceData = GetCurrentAcceCharaData();
		
		NameLabel.text = LevelingData.Instance.GetCharaName(faceData.id, acceData.id);
		
		int level = GameData.Instance.saveData.level;
		int current = GameData.Instance.saveData.ateFoods.Count;
		int max = GetCurrentLevelData().exp;
		
		LevelLabel.text = string.Format ("{0}({1}/{2})", level, current*5, max);

		MoneyLabel.text = string.Format ("{0:###,#0}",  GameData.Instance.saveData.money);
	}
	
	////////////////////  GETTER  ////////////////////
	
	// 現在の進化レベルからLevelDataを返す
	public LevelData GetCurrentLevelData() {
		
		// Falls back to the last level entry, and the chara getters below to the first chara
		// entry, when no id matches.
		foreach(LevelData levelData in LevelingData.Instance.levelDatas.datas){
			
			if(levelData.level == GameData.Instance.saveData.level){
				return levelData;
			}
		}
		
		// Levelデータに現在の進化レベルのものが存在しない
		return LevelingData.Instance.levelDatas.datas[LevelingData.Instance.levelDatas.datas.Count - 1];
	}
	
	// 現在の進化レベルのFaceからCharaDataを返す
	public CharaData GetCurrentFaceCharaData() {
		
		foreach(CharaData charaData in LevelingData.Instance.charaDatas.datas){
			
			if(charaData.id == GameData.Instance.saveData.faceId){
				return charaData;
			}
		}
		
		// 該当するCharaDataが存在しない
		return LevelingData.Instance.charaDatas.datas[0];
	}
	
	
	// 現在の進化レベルのAcceからCharaDataを返す
	public CharaData GetCurrentAcceCharaData() {
		
		foreach(CharaData charaData in LevelingData.Instance.charaDatas.datas){
			
			if(charaData.id == GameData.Instance.saveData.acceId){
				return charaData;
			}
		}
		
		// 該当するCharaDataが存在しない
		return LevelingData.Instance.charaDatas.datas[0];
	}

	/// <summary>
	/// The int overload of Random.Range excludes the upper bound, so each of the 16 lines can be
	/// chosen.
	/// </summary>
	public string GetRandomVoiceString(){

		string[] voices = {"ゆっ", "ゆっくりしていってね！", "この先どんな風景が待っていりゅのだろう", "あまあまさん食べたいな",
			"うごいてりゅ！たのしいぃ！", "どこに続いてるの？", "この戦いが終わったら結婚するんだ。。。", "ここはまかせて先へ行っててね！", "ここどこ？", "とうとうこの時が来たか。。。",
			"明日もたくさん遊ぶんだ。。。", "なんだかねむいや。。。", "ゆ？", "あれ？", "これってもしかして。。。", "線路は続くよ〜どこまでも〜"};

		return voices [Random.Range(0, voices.Length)];
	}

}
