/*
 * Drives the room pet: it lays out the character sprites and status labels from GameData's save
 * data, wanders using AreaMove and MoveTo, and handles eating, evolving and resetting. EatFood
 * starts the eatFood coroutine, which walks to the food, moves its id from foods to ateFoods,
 * saves and, once five points per eaten food reach the level's exp, runs evolution. Evolution dims
 * the room, calls EvolutionCharaToNext to draw new face and accessory ids from the eaten foods,
 * then lays the pet out again. The isEating flag blocks taps and new meals from the start of a
 * meal until any evolution it triggered has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Pet : MonoBehaviour {
	public Text NameLabel;

	public Text LevelLabel;
	
	public Text MoneyLabel;
	
	public SpriteRenderer CharaFace;
	public SpriteRenderer CharaBack;
	public SpriteRenderer CharaFront;
	public SpriteRenderer CharaPupil;
	public SpriteRenderer CharaEye;
	public SpriteRenderer CharaMouth;
	public GameObject CharaBase;

	public SpriteRenderer EvolutionBlack;

	/// <summary>
	/// Assigned only in Start, and both eatFood and evolution read it.
	/// </summary>
	MoveTo moveTo;

	bool isEating = false;
	////////////////////  MONOBEHAVIOUR  ////////////////////

	void Awake () {
	}
	
	void Start () {

		LayoutPetChara();

		LayoutStatus();

		moveTo = GetComponent<MoveTo>();

		GetComponent<AreaMove>().Move();

		// Scale shrinks as the pet sits higher: y 250 gives 1.0, y 400 gives 1 - 150/1500 = 0.9,
		// and y 100 gives 1.1.
		float localScale = 1.0f + (transform.position.y - 250) / -1500;
		transform.localScale = new Vector3(localScale, localScale, 1);

		// The Walk animator flag follows MoveTo's start and end events.
		GetComponent<MoveTo>().OnMoveStart	+=(MoveTo m) => { GetComponent<Animator>().SetBool("Walk", true); } ;
		GetComponent<MoveTo>().OnMoveEnd	+= (MoveTo m) => { GetComponent<Animator>().SetBool("Walk", false); } ;
	}

	void Update(){
		// Scale and facing are recomputed only while the pet is away from its target, using exact
		// Vector3 equality and the same depth formula as Start.
		if (!GetComponent<MoveTo> ().TargetPosition.Equals (transform.position)) {
			float targetX = GetComponent<MoveTo>().TargetPosition.x;
			float localScale = 1.0f + (transform.position.y - 250) / -1500;
			// Flipping x to negative mirrors the sprite so it faces the side it is walking toward.
			transform.localScale = new Vector3(localScale * (transform.position.x < targetX ? -1 : 1), localScale, 1);
		}
	}
	
	////////////////////  PUBLIC METHOD  ////////////////////
	
	// クリック時
	public void OnPushPet() {
		// Taps during a meal are ignored.
		if(isEating){return;}

		ShotSE.InstantiateSe("Sounds/yu");
	}
	
	// ご飯を食べさせる
	public void EatFood(Food food) {
		if(isEating){return;}

		// Started by name with the food as its single argument; the isEating check above drops a
		// second meal until this one finishes.
		StartCoroutine("eatFood", food);
	}

	IEnumerator eatFood(Food food){
		isEating = true;

		// Flagging the food and stopping its own MoveTo keeps it in place, so the pet's target 10
		// units above it stays valid.
		food.isAte = true;
		food.GetComponent<MoveTo> ().IsMoving = false;
		moveTo.TargetPosition = food.transform.position + new Vector3 (0, 10);
		moveTo.IsMoving = true;

		// Resumes only when MoveTo reports arrival.
		yield return StartCoroutine (moveTo.WaitMoveEnd());

		// List.Remove drops only the first matching id, so other pending foods of the same kind
		// keep their entries.
		GameData.Instance.saveData.foods.Remove(food.foodId);

		GameData.Instance.saveData.ateFoods.Add(food.foodId);
		GameData.Instance.Save();
		
		// ToString("N3") formats the id with three decimals, such as 12 giving "12.000" in an
		// English-style culture.
		GoogleAnalytics.Client.SendEventHit("Game", "FoodEat", food.foodId.ToString("N3"), 1);
		
		food.gameObject.AddComponent<Fadeout>();
		food.gameObject.GetComponent<Fadeout>().destroyWhenEnd = true;
		food.gameObject.GetComponent<Fadeout>().fadeTime = 0.3f;

		// Laid out after the save so the level label counts the food just eaten.
		LayoutStatus();
		
		GetComponent<Animator>().SetTrigger("Eat");

		ShotSE.InstantiateSe("Sounds/eat");

		yield return new WaitForSeconds(0.8f);
		
		// レベルチェック
		LevelData levelData = GetCurrentLevelData();

		// Each eaten food is worth 5 points: with exp 50 the tenth food (10 * 5 = 50) triggers
		// evolution, and isEating stays true until evolution returns.
		if(GameData.Instance.saveData.ateFoods.Count * 5 >= levelData.exp){

			// 進化
			yield return StartCoroutine(evolution ());

		}

		isEating = false;
	}

	/// <summary>
	/// Dims the room, fades the pet from gray to white while the BGM falls to silence, evolves the
	/// save data, then fades everything back and opens the EvolutionDialog scene additively.
	/// </summary>
	IEnumerator evolution () {
		GetComponent<Animator>().SetBool("Evolution", true);
		EvolutionBlack.gameObject.SetActive(true);
		
		// Collected once; the same renderers are moved to the Dialog sorting layer for the
		// sequence and back to Chara at its end, even after LayoutPetChara swaps their sprites.
		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer renderer in renderers) {
			renderer.sortingLayerName = "Dialog";
		}
		
		// Stopping MoveTo keeps wandering from pulling the pet away while it is sent toward (320,
		// 480); it is turned back on after the fade back.
		transform.positionTo(2, new Vector3(320, 480), false);
		moveTo.IsMoving = false;
		
		ShotSE.InstantiateSe("Sounds/levelup");
		
		// Over 3 seconds t / duration rises from 0 toward 1, so at t = 1.5 renderers are halfway
		// from gray to white, the overlay alpha is 0.25 and the BGM volume is 0.5.
		Color pupilColor = CharaPupil.color;
		float duration = 3;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			foreach (SpriteRenderer renderer in renderers) {
				renderer.color = Color.Lerp(Color.gray, Color.white, t / duration);
			}
			
			CharaPupil.color = Color.Lerp(pupilColor, Color.white, t / duration);
			EvolutionBlack.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.5f), t / duration);
			
			SoundManager.Instance.BGMVolume = 1 - t / duration;
			
			yield return new WaitForEndOfFrame();
		}
		
		GameObject effectObject = Instantiate(Resources.Load<GameObject>("Prefabs/EvolutionEffect"));
		effectObject.transform.position = transform.position;
		
		yield return new WaitForSeconds(1.5f);
		
		// 進化
		EvolutionCharaToNext ();
		
		// Layout reads the new ids saved by EvolutionCharaToNext, so that call has to come first.
		LayoutPetChara();
		LayoutStatus();
		
		// Captures the new accessory's pupil colour, shows white instead, and the second loop
		// fades back to it.
		pupilColor = CharaPupil.color;
		CharaPupil.color = Color.white;
		
		yield return new WaitForSeconds(1.5f);
		
		for (float t = 0; t < duration; t += Time.deltaTime) {
			foreach (SpriteRenderer renderer in renderers) {
				renderer.color = Color.Lerp(Color.white, Color.gray, t / duration);
			}
			
			CharaPupil.color = Color.Lerp(Color.white, pupilColor, t / duration);
			EvolutionBlack.color = Color.Lerp(new Color(0, 0, 0, 0.5f), new Color(0, 0, 0, 0), t / duration);
			
			SoundManager.Instance.BGMVolume = t / duration;
			
			yield return new WaitForEndOfFrame();
		}
		
		foreach (SpriteRenderer renderer in renderers) {
			renderer.sortingLayerName = "Chara";
		}
		
		EvolutionBlack.gameObject.SetActive(false);
		GetComponent<Animator>().SetBool("Evolution", false);
		moveTo.IsMoving = true;
		
		// Loaded only after the sorting layers and MoveTo are restored.
		Application.LoadLevelAdditive("EvolutionDialog");
	}

	/// <summary>
	/// Refunds money and returns the pet to face 0, accessory 0, level 1 with no eaten foods; if
	/// either id has no chara data nothing changes. Matching ids pay price * 4 * (level - 1), e.g.
	/// price 100 at level 3 gives 800; different ids pay (face price + accessory price) * (level -
	/// 1), e.g. 100 + 50 at level 3 gives 300. Level 1 refunds 0, and pending foods are kept.
	/// </summary>
	public void Reset() {
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		
		CharaData faceData = LevelingData.Instance.GetCharaData(faceId);
		CharaData acceData = LevelingData.Instance.GetCharaData(acceId);
		if(faceData == null || acceData == null){
			return;
		}
		
		RareData faceRare = LevelingData.Instance.GetRareData(faceData.rare);
		RareData acceRare = LevelingData.Instance.GetRareData(acceData.rare);
		
		int money = 0;
		
		// リセット時にお金返却フロー
		
		if(faceData.id == acceData.id){
			money = faceRare.price * 4 * (GameData.Instance.saveData.level - 1);
		}else{
			money = (faceRare.price + acceRare.price) * (GameData.Instance.saveData.level - 1);
		}
		
		GameData.Instance.saveData.money += money;
		GameData.Instance.saveData.faceId = 0;
		GameData.Instance.saveData.acceId = 0;
		GameData.Instance.saveData.level = 1;
		
		GameData.Instance.saveData.ateFoods.Clear();
		
		GameData.Instance.Save();
		
		LayoutPetChara ();
		LayoutStatus ();
	}

	// 次のレベルのゆっくりと進化する
	private void EvolutionCharaToNext() {
		
		// The face is stored before GetNextAcceId runs, so the accessory draw excludes the new
		// face id rather than the old one; both draws must come before ateFoods is replaced.
		GameData.Instance.saveData.faceId = GetNextFaceId();
		GameData.Instance.saveData.acceId = GetNextAcceId();
		
		GameData.Instance.saveData.level ++;
		
		// A fresh list restarts the exp count at 0 for the new level.
		GameData.Instance.saveData.ateFoods = new List<int>();
		
		// Marks the new face and accessory pair as collected.
		GameData.Instance.saveData.SetCollectionUnlock(GameData.Instance.saveData.faceId, GameData.Instance.saveData.acceId, true);
		
		GameData.Instance.Save();
		
		GoogleAnalytics.Client.SendEventHit("GameEvolution", GameData.Instance.saveData.faceId.ToString("N3"),  GameData.Instance.saveData.acceId.ToString("N3"), 1);
		
	}

	/// <summary>
	/// Counts eaten foods per id in an array indexed from 0 to the largest chara id, divides each
	/// count by that chara's rare, and takes the index RandomRate.Get returns as the candidate. For
	/// example, eating [3, 3, 5] with rare 2 for id 3 and rare 1 for id 5 gives weights 1 and 1.
	/// The candidate is kept only if its rare is strictly higher than the current face's; otherwise
	/// the current face id is returned.
	/// </summary>
	private int GetNextFaceId () {
		int max = 0;
		foreach (CharaData data in LevelingData.Instance.charaDatas.datas) {
			max = Mathf.Max(max, data.id);
		}
		
		float[] rates = new float[max + 1];
		
		for (int i = 0; i < rates.Length; i++) {
			rates[i] = 0;
		}
		
		foreach (int foodId in GameData.Instance.saveData.ateFoods) {
			rates[foodId] ++;
		}
		
		// Index 0 is not divided, and ids with no chara data keep their raw counts.
		for (int i = 1; i < rates.Length; i++) {
			CharaData data = LevelingData.Instance.GetCharaData(i);
			if(data == null){continue;}
			
			rates[i] /= data.rare;
		}
		
		int returnFaceId = RandomRate.Get(rates);
		
		CharaData currentChara = LevelingData.Instance.GetCharaData(GameData.Instance.saveData.faceId);
		
		CharaData nextChara = LevelingData.Instance.GetCharaData(returnFaceId);
		if (nextChara.rare <= currentChara.rare) {
			return GameData.Instance.saveData.faceId; 
		} else {
			return returnFaceId;
		}
	}
	
	/// <summary>
	/// Candidates are the distinct eaten ids other than the face id just chosen; with none, the
	/// accessory matches the face. Each candidate weighs 1 / rare however often it was eaten, so
	/// ids 2 and 7 with rare 1 and 4 weigh 1 and 0.25.
	/// </summary>
	private int GetNextAcceId () {
		List<int> preAcceIds = new List<int> ();
		foreach (int foodId in GameData.Instance.saveData.ateFoods) {
			if(!preAcceIds.Contains(foodId)){
				// 顔と同じIDは除外
				if(foodId == GameData.Instance.saveData.faceId){continue;}
				
				preAcceIds.Add(foodId);
			}
		}
		
		// 候補が無ければもともと同じ種
		if (preAcceIds.Count == 0) {
			return GameData.Instance.saveData.faceId;
		}
		
		List<float> rates = new List<float> ();
		foreach (int preAcceId in preAcceIds) {
			CharaData chara = LevelingData.Instance.GetCharaData(preAcceId);
			
			rates.Add(1f/chara.rare);
		}
		
		// RandomRate.Get returns a position in the weight array, which is mapped back to an id
		// through preAcceIds.
		int acceId = preAcceIds[RandomRate.Get(rates.ToArray())];
		return acceId;	
	}
	
	/// <summary>
	/// Sprite paths pad ids to two digits: accessory 5 loads pet05-0 for the back and pet05-2 for
	/// the front, and the face uses suffix -1. Face 0 hides the mouth and halves the back sprite.
	/// </summary>
	public void LayoutPetChara() {
		int faceId = GameData.Instance.saveData.faceId;
		int acceId = GameData.Instance.saveData.acceId;
		
		CharaBack.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-0", acceId));
		CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
		CharaFront.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-2", acceId));
		
		CharaPupil.color = GetCurrentAcceCharaData().GetHDRPupilColor();
		
		CharaMouth.enabled = faceId != 0;
		
		CharaBack.transform.localScale = (faceId == 0 ? new Vector3(0.5f, 0.5f) : new Vector3(1f, 1f));
	}
	
	/// <summary>
	/// The level label shows five points per eaten food against the level's exp, e.g. level 2 with
	/// 3 foods and exp 50 gives "2(15/50)"; money is grouped, so 1234567 shows as "1,234,567" and 0
	/// as "0".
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
		
		// Linear scan; a level beyond the table gets the last entry, so its exp threshold is
		// reused.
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
		
		// Both chara getters scan by id and fall back to the first table entry when the saved id
		// has no row.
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
}
