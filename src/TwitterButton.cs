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
		// The last share's file is removed first, so the wait below sees only this capture.
		System.IO.File.Delete(filepath);
		Application.CaptureScreenshot(filename); // Application.persistentDataPathを付けなくても、自動で付けてくれます。
		// The capture is written after the frame, however long that takes; the post waits for it.
		do {
			yield return new WaitForSeconds(0.1f);
		} while (!System.IO.File.Exists(filepath));
		
		GoogleAnalytics.Client.SendEventHit ("Share", "Twitter", Application.loadedLevelName, 1);
		SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, "#ゆっくりあつめ", "http://share.example/d/game", filepath);
	}
}
