/*
 * Holds the serializable save state: status ids, money, pending and eaten food ids, sweet unlocks,
 * a jagged grid of collection unlocks and two timestamps. Initialize sets new-game defaults;
 * OnLoad pads sweetUnlocks to the sweet table and rewrites id 219 to 19 in the face, accessory,
 * food and eaten-food fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// エディタから見えるように構造体で
[Serializable]
public struct DateTime {
	/// <summary>
	/// This DateTime shadows System.DateTime, hence the qualified names; Time round-trips through
	/// ToBinary as a decimal string.
	/// </summary>
	public string timeString;

	public System.DateTime Time {
		get {
			return System.DateTime.FromBinary(System.Convert.ToInt64(this.timeString));
		}

		set {
			timeString = value.ToBinary().ToString();
		}
	}
}

[Serializable]
public struct SaveData {

	// Tutorial
	public int tutorial;

	// Status
	public long money;
	public int level;
	public int faceId;
	public int acceId;
	public int sweetId; // 初期値0->null, 1->不正解からスタートしたい

	public int shopTabRare;

	// 最後にSweetを受け取った時間
	public DateTime lastSweetTime;
	public DateTime lastPopFoodTime;
	public List<int> foods;
	public List<bool> sweetUnlocks;
	public List<int> ateFoods;
	
	public List<List<bool>> collectionUnlocks;

	public void Initialize() {
		this.tutorial = 0;

		this.sweetId = 0;		

		this.level = 1;

		this.money = 0;

		this.shopTabRare = 1;
		
		// 最後にSweetを受け取った時間
		this.lastSweetTime = new DateTime();
		// The clocks start in the past: 10000 minutes for sweets and 50 seconds for food pops.
		this.lastSweetTime.Time = System.DateTime.Now.AddMinutes(-10000);

		// 最後に食べ物が出現した時間
		this.lastPopFoodTime = new DateTime();
		this.lastPopFoodTime.Time = System.DateTime.Now.AddSeconds(-50);
		
		// 食べ物一覧
		foods = new List<int>();
		
		// Sweet 0 starts unlocked.
		this.sweetUnlocks = new List<bool> ();
		this.sweetUnlocks.Add (true);
		this.sweetUnlocks.Add (false);
		
		ateFoods = new List<int>();
		
		this.collectionUnlocks = new List<List<bool>>();
	}

	public void OnSave() {
		
	}

	public void OnLoad() {
		int max = 0;
		foreach(SweetData data in LevelingData.Instance.sweetDatas.datas){
			max = Mathf.Max(max, data.id);
		}
		// Pads so every id up to the largest sweet id has an entry, keeping existing flags.
		for(int i = sweetUnlocks.Count; i < max + 1; i ++){
			sweetUnlocks.Add(false);
		}

		if (shopTabRare == 0) {
			shopTabRare = 1;
		}
		
		if (faceId == 219) {
			faceId = 19;
		}
		if (acceId == 219) {
			acceId = 19;
		}
		
		for (int i = 0; i < foods.Count; i ++){
			if (foods[i] == 219) {
				foods[i] = 19;
			}
		}
		
		for (int i = 0; i < ateFoods.Count; i ++){
			if (ateFoods[i] == 219) {
				ateFoods[i] = 19;
			}
		}
	}
	
	/// <summary>
	/// Pads like OnLoad before indexing, which lets SetSweetUnlock write any id up to the largest
	/// sweet id.
	/// </summary>
	public bool GetSweetUnlock(int sweetId) {

		int max = 0;
		foreach(SweetData data in LevelingData.Instance.sweetDatas.datas){
			max = Mathf.Max(max, data.id);
		}
		for(int i = sweetUnlocks.Count; i < max + 1; i ++){
			sweetUnlocks.Add(false);
		}
		
		return sweetUnlocks[sweetId];
	}
	
	public void SetSweetUnlock(int sweetId, bool unlock) {
		
		GetSweetUnlock(sweetId);
		
		sweetUnlocks[sweetId] = unlock;
	}

	/// <summary>
	/// Missing rows or columns read as locked. SetCollectionUnlock grows both levels with empty
	/// rows and false flags, so setting (3, 2) on an empty grid adds four rows and three flags in
	/// row 3.
	/// </summary>
	public bool GetCollectionUnlock(int faceId, int acceId) {
		if(collectionUnlocks.Count <= faceId){
			return false;
		}
		
		if(collectionUnlocks[faceId].Count <= acceId){
			return false;
		}
		
		return collectionUnlocks[faceId][acceId];
	}
	
	public void SetCollectionUnlock(int faceId, int acceId, bool unlock) {
		
		for(int i = collectionUnlocks.Count; i <= faceId; i ++){
			collectionUnlocks.Add(new List<bool>());
		}
		
		for(int i = collectionUnlocks[faceId].Count; i <= acceId; i ++){
			collectionUnlocks[faceId].Add(false);
		}

		collectionUnlocks[faceId][acceId] = unlock;
	}
}
