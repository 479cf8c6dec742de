// Stand-in for the SocialConnector plugin (the phone's share sheet can't be opened here): each post
// is logged.
using UnityEngine;

public static class SocialConnector
{
	public enum ServiceType { Twitter }

	public static void PostMessage(ServiceType service, string text, string url, string imagePath)
	{
		Debug.Log(string.Format("[share] {0}: {1} {2} {3}", service, text, url, imagePath));
	}
}
