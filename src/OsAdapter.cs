/*
 * Forwards calls by name to the static methods of a Java class on Android, and does nothing in the
 * editor. Calls that need an answer store their completion delegate in a static Hashtable under an
 * incrementing integer id and send that id along with the arguments. The native side reports back
 * through the instance methods named did..., whose JSON message carries the id used to find and
 * invoke the delegate. Start keeps one instance alive across scenes and runs the configured
 * startup calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OsAdapter : MonoBehaviour
{
	/// <summary>
	/// One completion callback type per request kind, each invoked with the result decoded from the
	/// native reply.
	/// </summary>
	public delegate void SelectComplation (bool isYes);
	public delegate void ReviewComplation (bool isSuccess);
	public delegate void SnsShareComplation (SnsType snsType, bool isSuccess);
	public delegate void ShareWithAnyServiceComplation (bool isSuccess);
    

	/// <summary>
	/// didSnsShare maps native codes 0 to 3 onto these members in this order.
	/// </summary>
	public enum SnsType
	{
		None,
		Facebook,
		Twitter,
		LINE,
	}

	public string aplinkId;
	public string gaiTrackId;
	
	public bool installAlertEnable;
	public bool rankingAndArchievementEnable;
	
	private bool isInitialized;

	/// <summary>
	/// Fully qualified name of the Java class whose static methods CallFunction invokes.
	/// </summary>
	private const string JAVA_CLASS_NAME = "com.lannetec.unity.UnityAdapter";

	public static void CallFunction (string functionName, object[] args)
	{
		// No Java class is reachable in the editor, so every wrapper becomes a no-op there.
		if (Application.isEditor) {
			return;
		}

		// The using block disposes the AndroidJavaClass after each call; functionName and the
		// argument count must match a static method on the Java side.
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			cls.CallStatic (functionName, args);
		}
	}
	
	public static void showInstallAlertWithUrl (string urlString)
	{
		object[] args = {
			urlString
		};
		CallFunction ("showInstallAlertWithUrl", args);
	}
	
	#region setAplinkId
	public static void setAplinkId (string aplinkId)
	{
		object[] args = {
			aplinkId
		};
		CallFunction ("setAplinkId", args);
	}
	#endregion
    
	#region showGoodAd
	public static void showGoodAd ()
	{
		object[] args = {
		};
		CallFunction ("showGoodAd",args);
	}
	#endregion
	
	#region showInstallAlertWithUrl
	/// <summary>
	/// Same Java function name as the overload above but sent with no arguments; the delayed
	/// coroutine started in Start uses this one.
	/// </summary>
	public static void showInstallAlertWithUrl ()
	{
		object[] args = {
		};
		CallFunction ("showInstallAlertWithUrl",args);
	}
	#endregion
	
	#region showReviewAlert
	private static Hashtable reviewComplationHash = new Hashtable ();
	private static int reviewComplationNum = 0;
	
	public static void showReviewAlert (string title, string message, string yesButton, string noButton, string noTodayButton, ReviewComplation complation)
	{
		// The current counter is both the table key and the first argument, and it advances only
		// after the call, so the id sent equals the key; the first request is stored and sent as
		// 0, the next as 1.
		reviewComplationHash.Add (reviewComplationNum, complation);
		object[] args = {
			reviewComplationNum,
			title,
			message,
			yesButton,
			noButton,
			noTodayButton
		    
		};
		CallFunction ("showReviewAlert", args);
		reviewComplationNum++;
	}
	public void didReview (string message)
	{
		// MiniJSON returns integers as long, so the id is read as long and cast back to int; a
		// boxed long would not match the boxed int keys stored in the Hashtable.
		var raw = MiniJSON.Json.Deserialize (message) as Dictionary<string,object>;
		var complationId = (long)raw ["complationId"];
		var isSuccess = (bool)raw ["isSuccess"];
		var func = (ReviewComplation)reviewComplationHash [(int)complationId];
		func (isSuccess);
	}
	#endregion
 	
	#region snsShare
	private static Hashtable snsShareComplationHash = new Hashtable ();
	private static int snsShareComplationNum = 0;

	public static void snsShare (string title, string message, SnsShareComplation complation)
	{
		snsShareComplationHash.Add (snsShareComplationNum, complation);
		object[] args = {
			snsShareComplationNum,
			title,
			message
		};    
		CallFunction ("snsShare", args);
		snsShareComplationNum++;
	}
	public void didSnsShare (string message)
	{
		var raw = MiniJSON.Json.Deserialize (message) as Dictionary<string,object>;
		var complationId = (long)raw ["complationId"];
		var snsType = (long)raw ["snsType"];
		var isSuccess = (bool)raw ["isSuccess"];
		var func = (SnsShareComplation)snsShareComplationHash [(int)complationId];
		// Codes outside 0 to 3 fall through to default and are reported as None.
		var snsTypeEnum = SnsType.None;
		switch (snsType) {
		case 0:
			snsTypeEnum = SnsType.None;
			break;
		case 1:
			snsTypeEnum = SnsType.Facebook;
			break;
		case 2:
			snsTypeEnum = SnsType.Twitter;
			break;
		case 3:
			snsTypeEnum = SnsType.LINE;
			break;
		default:
			break;
		}
		func (snsTypeEnum, isSuccess);
	}
	#endregion
	
	#region showSelectDialog
	private static Hashtable selectComplationHash = new Hashtable ();
	private static int selectComplationNum = 0;
	
	public static void showSelectDialog (string title, string message, string yesButton, string noButton, SelectComplation complation, bool editorDefault = true)
	{
		selectComplationHash.Add (selectComplationNum, complation);
		object[] args = {
			selectComplationNum,
			title,
			message,
			yesButton,
			noButton
		};
		CallFunction ("showSelectDialog", args);
		selectComplationNum++;

		// CallFunction does nothing in the editor, so no native reply will arrive; the completion
		// is invoked at once with editorDefault, which is true unless given.
		if (Application.isEditor) {
			complation (editorDefault);
		}
	}
	public void didSelectDialog (string message)
	{
		var raw = MiniJSON.Json.Deserialize (message) as Dictionary<string,object>;
		var complationId = (long)raw ["complationId"];
		var isYes = (bool)raw ["isYes"];
		var func = (SelectComplation)selectComplationHash [(int)complationId];
		func (isYes);
	}
	#endregion
	
	#region shareWithAnyService
	private static Hashtable shareWithAnyServiceComplationHash = new Hashtable ();
	private static int shareWithAnyServiceComplationNum = 0;
	
	public static void shareWithAnyService (string url, string imagePath, ShareWithAnyServiceComplation complation)
	{
		shareWithAnyServiceComplationHash.Add (shareWithAnyServiceComplationNum, complation);
		// Unlike the other requests, the completion id is sent as the last argument here.
		object[] args = {
			url,
			imagePath,
			shareWithAnyServiceComplationNum
		};
		CallFunction ("shareWithAnyService", args);
		shareWithAnyServiceComplationNum++;
	}
	public void didShareAnyService (string message)
	{
		var raw = MiniJSON.Json.Deserialize (message) as Dictionary<string,object>;
		var complationId = (long)raw ["complationId"];
		var isSuccess = (bool)raw ["isSuccess"];
		var func = (ShareWithAnyServiceComplation)shareWithAnyServiceComplationHash [(int)complationId];
		func (isSuccess);
	}
	#endregion
	#region startGoogleAnalytics
	public static void startGoogleAnalytics (string trackId)
	{
		object[] args = {
			trackId
		};
		CallFunction ("startGoogleAnalytics",args);
	}
	#endregion
    
	#region analyticsPageView
	public static void analyticsPageView (string pageName)
	{
		object[] args = {
			pageName
		};
		CallFunction ("analyticsPageView",args);
	}
	#endregion
    
	#region analyticsEvent
	public static void analyticsEvent (string category, string action, string label, int value)
	{
		object[] args = {
			category,
			action,
			label,
			value
		};
		CallFunction ("analyticsEvent",args);
	}
	#endregion

	#region openUrl
	public static void openUrl (string urlString)
	{
		object[] args = {
			urlString
		};
		CallFunction ("openUrl",args);
	}
	#endregion

	#region setAppBankFelloAppId
	public static void setAppBankFelloAppId (string appBankFelloAppId)
	{
		object[] args = {
			appBankFelloAppId
		};
		CallFunction ("setAppBankFelloAppId",args);
	}
	#endregion
	
	void Start ()
	{
		// Keeps the setup below from running twice on the same instance.
		if (isInitialized) {
			return;
		}
		isInitialized = true;
		
		// When another OsAdapter already exists, such as one kept from an earlier scene by
		// DontDestroyOnLoad, this one removes its own GameObject before any setup call.
		if (FindObjectsOfType<OsAdapter>().Length >= 2) {
			Destroy (this.gameObject);
			return;
		}
		
		DontDestroyOnLoad (this.gameObject);
		// Empty inspector strings skip the matching native calls.
		if (aplinkId.Length > 0) {
			setAplinkId (aplinkId);
		}
		
		if (gaiTrackId.Length > 0) {
			startGoogleAnalytics (gaiTrackId);
		}
		GoogleAnalytics.StartTracking ();
		
		if (installAlertEnable) {
			// Started by name, so the coroutine method must keep this name; it waits 3 seconds
			// before showing the alert.
			StartCoroutine ("showInstallAlertWithUrlDelayed");
		}
		
		Debug.Log ("OsAdapter");
	}
	
	private IEnumerator showInstallAlertWithUrlDelayed ()
	{
		yield return new WaitForSeconds (3);
		showInstallAlertWithUrl ();
	}
	
	void Update ()
	{
	}
}
