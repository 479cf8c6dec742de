using UnityEngine;

/// <summary>
/// Only holds an app id set in the Inspector. No behaviour runs here.
/// </summary>
public class AppBankFelloManager : MonoBehaviour {

	public string appBankFelloAppId;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
