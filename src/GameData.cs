/*
 * Holds the persistent SaveData, loaded from an XML file in the persistent data path on Awake and
 * written back by Save.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class GameData : SingletonMonoBehaviour<GameData> {
	public SaveData saveData;
	public bool ClearData = false;

	void Awake () {
		Load ();
		DontDestroyOnLoad(gameObject);
	}

	public void Load(){
		string filename = Application.persistentDataPath + "/savedata";

		// A missing file, or ClearData in a debug build, starts a fresh SaveData. It is
		// initialized and then given the same OnLoad step as a loaded one.
		if ( false == File.Exists (filename) ||
			(Debug.isDebugBuild && ClearData)) {
			//Debug
			this.saveData = new SaveData();
			saveData.Initialize();
			this.saveData.OnLoad();
			return;
		}

		XmlSerializer serializer = new XmlSerializer( typeof( SaveData ) );
		using(FileStream fileStream = new FileStream( filename, FileMode.Open )) {
			this.saveData = (SaveData)serializer.Deserialize(fileStream);
			this.saveData.OnLoad();
		}
	}

	public void Save(){

		// OnSave runs before serialization, and FileMode.Create replaces any earlier file.
		this.saveData.OnSave();

		string filename = Application.persistentDataPath + "/savedata";
		XmlSerializer serializer = new XmlSerializer( typeof( SaveData ) );
		using(FileStream fileStream = new FileStream (filename, FileMode.Create)) {
			serializer.Serialize( fileStream, saveData );
		}
	}
}
