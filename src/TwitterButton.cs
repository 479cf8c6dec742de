using UnityEngine;
using System.Collections;

public class TwitterButton : MonoBehaviour
{
	public void OnPushTwitterButton ()
	{
		StartCoroutine("ShareScreenshot");
	}

	IEnumerator ShareScreenshot ()
	{
		string filename = "screenshot.jpeg";
		var filepath = Application.persistentDataPath + "/" + filename;
		Application.CaptureScreenshot(filename); // Application.persistentDataPathを付けなくても、自動で付けてくれます。
		// Fixed wait for the capture to be written; if it is slower, the post may reference a
		// missing or partial file.
		yield return new WaitForSeconds(0.1f);
		
		GoogleAnalytics.Client.SendEventHit ("Share", "Twitter", Application.loadedLevelName, 1);
		SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, "#ゆっくりあつめ", "http://share.example/d/game", filepath);
	}
}
