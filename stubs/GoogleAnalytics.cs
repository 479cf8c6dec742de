// Stand-in for the Google Analytics plugin (an analytics service that can't be reached here):
// each hit is logged.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Client = new GoogleAnalytics();

	public static void StartTracking()
	{
		Debug.Log("[analytics] start tracking");
	}

	public void SendEventHit(string category, string action, string label, int value)
	{
		Debug.Log(string.Format("[analytics] event {0} / {1} / {2} / {3}", category, action, label, value));
	}
}
