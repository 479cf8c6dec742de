/*
 * Drives the room's sweet: Awake restores saved food objects and the placed sweet. Update counts
 * down the sweet's duration, clears the sweet when it runs out and spawns food each time the food
 * interval passes. Timers are stored as saved times, so time spent away counts on return. Each new
 * food is saved before its object is made, and the arrow to the shop shows only while no sweet is
 * placed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SweetManager : MonoBehaviour
{
	public Sweet sweet;
	public SpriteRenderer Arrow;
	public Text TimeLabel;

	public GameObject FoodPrefab;
	public RandomPositionArea[] FoodPopAreas;
	public GameObject CharaBase;

	// Use this for initialization
	void Awake ()
	{
		// A null string means no time was ever stored; starting it now gives Update a valid time
		// to subtract from.
		if (GameData.Instance.saveData.lastSweetTime.timeString == null) {
			GameData.Instance.saveData.lastSweetTime.Time = System.DateTime.Now;
			GameData.Instance.Save();
		}

		RestoreFoods();
		sweet.SweetId = GameData.Instance.saveData.sweetId;
		Arrow.gameObject.SetActive(GameData.Instance.saveData.sweetId == 0);
	}

	void Start ()
	{
		DialogManager.Instance.SetLabel("はい", "いいえ", "OK");
		if (GameData.Instance.saveData.tutorial == 0) {
			DialogManager.Instance.ShowSubmitDialog("あそびかた", "寄ってくるゆっくりをタップしよう！ゆっくりが成長するよ！成長したゆっくりは売ることもできるよ！", (bool b) => {
			});
			// Saved so the help shows only on the first visit.
			GameData.Instance.saveData.tutorial = 1;
			GameData.Instance.Save();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		SweetData data = LevelingData.Instance.GetSweetData(GameData.Instance.saveData.sweetId);
		TimeSpan ts = GameData.Instance.saveData.lastSweetTime.Time.Subtract(System.DateTime.Now);
		// Seconds left: placed 100 s ago with duration 600, this is -100+600+0.99 = 500.99, shown
		// as 8:20.
		double totalSec = ts.TotalSeconds + data.duration + 0.99f; // 10分未満でぬかれないように
		
		if (GameData.Instance.saveData.sweetId != 0 && totalSec < 0) {
			GameData.Instance.saveData.sweetId = 0;
			sweet.SweetId = 0;
		}

		// At 30 foods the pop clock is pinned to now, so no backlog builds while full.
		if (GameData.Instance.saveData.foods.Count >= 30) {
			GameData.Instance.saveData.lastPopFoodTime.Time = System.DateTime.Now;
		}

		if (GameData.Instance.saveData.sweetId != 0) {
			TimeLabel.text = string.Format("{0}:{1:00}", (int)totalSec / 60, (int)totalSec % 60);
		} else {
			TimeLabel.text = string.Empty;
		}

		TimeSpan sincePop = System.DateTime.Now.Subtract(GameData.Instance.saveData.lastPopFoodTime.Time);
		double sincePopSec = sincePop.TotalSeconds;
		
		if (sincePopSec >= GetCurrentSweetData().foodInterval) {
			PopFood();
		}

		Arrow.gameObject.SetActive(GameData.Instance.saveData.sweetId == 0);
	}

	public void PopFood ()
	{
		// Advancing by one interval, not to now, lets each missed interval pop on a later frame
		// until caught up.
		GameData.Instance.saveData.lastPopFoodTime.Time = GameData.Instance.saveData.lastPopFoodTime.Time.AddSeconds(GetCurrentSweetData().foodInterval);
		
		SweetData sweetData = GetCurrentSweetData();
		List<int> rareIndexes = new List<int>();
		List<float> prizes = new List<float>();
		float prizeMax = 0;

		// ふつう以下
		for (int rare = 1; rare < sweetData.rare; rare++) {
			List<CharaData> charaData = LevelingData.Instance.GetCharasFromRare(rare);
			foreach (CharaData data in charaData) {
				// Each chara of a rarity below the sweet's gets weight 3^-rare: 1/3 for rarity 1,
				// 1/9 for rarity 2.
				float prize = Mathf.Pow(3.0f, -rare);
				rareIndexes.Add(data.id);
				prizes.Add(prize);
				prizeMax += prize;
			}
		}

		// 特殊
		if (sweetData.foodId != 0) {
			rareIndexes.Add(sweetData.foodId);
			// The special food weighs as much as all others together, e.g. two rarity-1 charas
			// (2/3) plus three rarity-2 charas (1/3) sum to 1, so it gets 1 out of 2.
			prizes.Add(prizeMax);
		}

		int foodId = rareIndexes[RandomRate.Get(prizes.ToArray())];
		
		GameData.Instance.saveData.foods.Add(foodId);
		GameData.Instance.Save();
		
		GameObject foodObject = Instantiate(FoodPrefab);
		foodObject.transform.parent = CharaBase.transform;
		foodObject.SetActive(true);
		Food food = foodObject.GetComponent<Food>();
		food.foodId = foodId;
		
		// Picks one of the first two pop areas with equal weights.
		foodObject.transform.position = FoodPopAreas[RandomRate.Get(new float[] {
			0.5f, 0.5f
		})].GetRandomPosition();
		food.GetComponent<AreaMove>().Move();
	}

	public void RestoreFoods ()
	{
		foreach (int foodId in GameData.Instance.saveData.foods) {
			GameObject foodObject = Instantiate(FoodPrefab);
			foodObject.transform.parent = CharaBase.transform;
			foodObject.SetActive(true);
			Food food = foodObject.GetComponent<Food>();
			food.foodId = foodId;
			food.transform.position = GameObject.Find("FoodWalkArea").GetComponent<RandomPositionArea>().GetRandomPosition();
			AreaMove am = food.GetComponent<AreaMove>();
			// About half of the restored foods get noWaitMove for their first Move; the flag is
			// cleared right after.
			am.noWaitMove = (UnityEngine.Random.value > 0.5f);
			food.GetComponent<AreaMove>().Move();
			am.noWaitMove = false;
		}
	}

	public SweetData GetCurrentSweetData ()
	{
		SweetData data = LevelingData.Instance.GetSweetData(GameData.Instance.saveData.sweetId);
		return data;
	}

	public void OnPushArrowButton ()
	{
		Application.LoadLevel("ShopScene");
	}
}
