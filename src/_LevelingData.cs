/*
 * Defines the row types of five game tables and LevelingData, a shared instance that fills those
 * tables at startup. It answers lookups by id, index, rarity, or face and accessory pair. Loading
 * moves to LoadingScene and fills the tables one after another. Each Load call receives a remote
 * CSV address, a Resources path and a map from column heading to field name. After the last table
 * it waits a second and loads RoomScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OnLoadedLevelingDataEvent : UnityEvent{
}

/// <summary>
/// One character row. Its field names must match the heading-map values in LoadLevelingData. rare
/// feeds the evolution star average and sellPrice is paid when a food is sold.
/// </summary>
[Serializable]
public class CharaData{
	public int id;
	public string name;
	public int rare;
	public int collectionVisible;
	public int sellPrice;
	public string pupilColorCode;


	public override string ToString ()
	{
		// Lists only id, name, rare and collectionVisible, one per line.
		string str = string.Empty;
		str += string.Format("id : {0}\n", id);
		str += string.Format("name : {0}\n", name);
		str += string.Format("rare : {0}\n", rare);
		str += string.Format("collectionVisible : {0}\n", collectionVisible);
		return str;
	}

	public Color GetPupilColor(){
		Color color = new Color();
		// Falls back to white when pupilColorCode does not parse.
		if (Color.TryParseHexString(this.pupilColorCode, out color)){
			return color;
		}
		return Color.white;
	}

	public Color GetHDRPupilColor(){
		Color color = new Color();
		if (Color.TryParseHexString(this.pupilColorCode, out color)){
			// Halves each colour channel and keeps alpha, so (1, 0.5, 0) becomes (0.5, 0.25, 0);
			// an unparsable code gives gray.
			color = new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f, color.a);
			return color;
		}
		return Color.gray;
	}

	public CharaData(){}
}

[Serializable]
public class RareData{
	public int rare;
	public int price;

	public RareData(){}
}

[Serializable]
public class SweetData{
	public int id;
	public string name;
	public int foodInterval;
	public int duration;
	public int unlockPrice;
	public int buyPrice;
	public int foodId;
	public int rare;
	public int unlockOrderFaceId;
	public int unlockOrderNum;
	public string description;
	public string lockDescription;
	public string unlockDescription;


	public SweetData(){}
}

[Serializable]
public class LevelData{
	public int level;
	public int exp;

	public LevelData(){}
}

[Serializable]
public class NameData{
	public int faceId;
	public int acceId;
	public string name;
}

/// <summary>
/// These closed generic subclasses give each table a concrete, non-generic type that Unity can
/// serialize as a field.
/// </summary>
[Serializable]
public class DownloadableCharaDataTableData : DownloadableTableData<CharaData>{
}

[Serializable]
public class DownloadableRareDataTableData : DownloadableTableData<RareData>{
}

[Serializable]
public class DownloadableSweetDataTableData : DownloadableTableData<SweetData>{
}

[Serializable]
public class DownloadableLevelDataTableData : DownloadableTableData<LevelData>{
}

[Serializable]
public class DownloadableNameDataTableData : DownloadableTableData<NameData>{
}

[Serializable]
public class LevelingData : SingletonMonoBehaviour<LevelingData> {

	public OnLoadedLevelingDataEvent OnLoadedLeveingData;

	[SerializeField]
	public DownloadableCharaDataTableData charaDatas = new DownloadableCharaDataTableData();

	[SerializeField]
	public DownloadableRareDataTableData rareDatas = new DownloadableRareDataTableData();

	[SerializeField]
	public DownloadableSweetDataTableData sweetDatas = new DownloadableSweetDataTableData();

	[SerializeField]
	public DownloadableLevelDataTableData levelDatas = new DownloadableLevelDataTableData();

	[SerializeField]
	public DownloadableNameDataTableData nameDatas = new DownloadableNameDataTableData();

	void Awake () {
		// When another LevelingData already exists, this copy returns without starting the load.
		if (FindObjectsOfType(typeof(LevelingData)).Length >= 2){
			return;
		}

		// The coroutine is started by name, so renaming LoadLevelingData breaks this call.
		StartCoroutine("LoadLevelingData");
	}

	IEnumerator LoadLevelingData () {

		// Moves to LoadingScene when started from any other scene.
		if (Application.loadedLevelName != "LoadingScene"){
			Application.LoadLevel("LoadingScene");
		}

		//CharaData
		yield return StartCoroutine(charaDatas.Load(
			"https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?gid=319183188&single=true&output=csv", 
			"Datas/CharaDatas", 
			new Hashtable{
			{"ID", "id"},
			{"名前", "name"},
			{"レア度", "rare"},
			{"図鑑", "collectionVisible"},
			{"眼の色", "pupilColorCode"},
			{"エサ値段", "sellPrice"}}));

		//RareData
		yield return StartCoroutine(rareDatas.Load(
			"https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?gid=1964561222&single=true&output=csv", 
			"Datas/RareDatas", 
			new Hashtable{
			{"レア度", "rare"},
			{"基本売価", "price"}}));

		//SweetData
		yield return StartCoroutine(sweetDatas.Load(
			"https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?gid=1539702102&single=true&output=csv", 
			"Datas/SweetDatas", 
			new Hashtable{
			{"ID", "id"},
			{"名前", "name"},
			{"出現間隔", "foodInterval"},
			{"効果時間", "duration"},
			{"解放価格", "unlockPrice"},
			{"設置価格", "buyPrice"},
			{"出現ゆっくり", "foodId"},
			{"アンロック顔ID", "unlockOrderFaceId"},
			{"アンロック条件数", "unlockOrderNum"},
			{"レア度", "rare"},
			{"説明", "description"},
			{"未作成説明", "lockDescription"},
			{"アンロック条件", "unlockDescription"}}));


		//LevelData
		yield return StartCoroutine(levelDatas.Load(
			"https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?gid=482748167&single=true&output=csv", 
			"Datas/LevelDatas", 
			new Hashtable{
			{"レベル", "level"},
			{"次のレベルアップに必要な経験値", "exp"}}));

		//NameData
		yield return StartCoroutine(nameDatas.Load(
			"https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?gid=154811837&single=true&output=csv", 
			"Datas/NameDatas", 
			new Hashtable{
			{"顔ID", "faceId"},
			{"お飾りID", "acceId"},
			{"名前", "name"}}));


		// Each table above is awaited before the next begins; after the last, one more second
		// passes before RoomScene loads.
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("RoomScene");
	}

	void Update(){
	}

	public SweetData GetSweetData(int id){
		// Linear scan: the first row with a matching id wins, and null means no match.
		foreach(SweetData sweetData in sweetDatas.datas){
			if (sweetData.id == id){
				return sweetData;
			}
		}
		return null;
	}

	public CharaData GetCharaData(int id){
		// Returns null for an unknown id; EvolutionDialog checks for this and keeps its prefab
		// text.
		foreach(CharaData charaData in charaDatas.datas){
			if (charaData.id == id){
				return charaData;
			}
		}
		return null; 
	}

	public CharaData GetCharaDataFromIndex(int index){
		// Indexes by position in table order, not by id; an index out of range on either side
		// gives null.
		if (index >= charaDatas.datas.Count){
			return null;
		}
		if (index < 0){
			return null;
		}
		return charaDatas.datas[index];
	}

	public RareData GetRareData(int rare){
		// Returns the first row with the given rarity, or null.
		foreach(RareData rareData in rareDatas.datas){
			if (rareData.rare == rare){
				return rareData;
			}
		}
		return null;
	}

	public List<CharaData> GetCharasFromRare(int rare){
		// Always returns a new list in table order, empty when no character has that rarity.
		List<CharaData> datas = new List<CharaData>();

		foreach(CharaData charaData in charaDatas.datas){
			if (charaData.rare == rare){
				datas.Add(charaData);
			}
		}
		return datas;
	}

	public string GetCharaName(int faceId, int acceId){
		// Both ids must match the same row. With no such row the empty string is returned, and
		// EvolutionDialog puts it into its message as is.
		foreach(NameData nameData in nameDatas.datas){
			if (nameData.faceId == faceId && nameData.acceId == acceId){
				return nameData.name;
			}
		}
		return string.Empty;
	}
}
