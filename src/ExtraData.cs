/*
 * Keeps a stack of key-value tables that survives scene loads. PushExtra opens a new top table
 * tagged with the current scene name under "referer", and puts and gets always act on the top
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtraData : SingletonMonoBehaviour<ExtraData> {

	List<Hashtable> extras;

	public ExtraData(){
		extras = new List<Hashtable>();
		extras.Add(new Hashtable());
	}

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}

	public ExtraData PutExtra(object key, object value){
		// Hashtable.Add throws when the key is already present in the top table.
		this.extras[extras.Count - 1].Add(key, value);
		return this;
	}

	public object GetExtra(object key){
		if (extras.Count < 1){
			return null;
		}
		return extras[extras.Count - 1 ][key];
	}

	public void PushExtra(){
		this.extras.Add(new Hashtable());
		this.PutExtra("referer", Application.loadedLevelName);
	}

	public void PopExtraForBackScene(){
		if(this.extras.Count >= 1){
			this.extras.RemoveAt(this.extras.Count - 1);
		}
	}
}
