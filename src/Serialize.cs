/*
 * Stores a serializable object in PlayerPrefs as Base64 text of its BinaryFormatter bytes, and
 * reads it back under the same key.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Convert = System.Convert;

public class Serialize {

	public static void Save<T>(string prefKey, T serializableObject){
		MemoryStream memoryStream = new MemoryStream();
		BinaryFormatter binaryFormatter = new BinaryFormatter();

		binaryFormatter.Serialize(memoryStream, serializableObject);
		string str = Convert.ToBase64String(memoryStream.ToArray());
		PlayerPrefs.SetString(prefKey, str);
	}

	public static T Load<T>(string prefKey){
		// A missing key yields default(T), which is null for reference types.
		if (PlayerPrefs.HasKey (prefKey) == false) {
			return default(T);
		}

		BinaryFormatter binaryFormatter = new BinaryFormatter();

		string data = PlayerPrefs.GetString(prefKey);
		MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(data));
		return (T) binaryFormatter.Deserialize(memoryStream);
	}
}
