// Stand-in for the Adfurikun ad SDK (an ad service that can't be reached here): it keeps the
// custom-size ads it is asked for and whether each is shown, and logs every call.
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunBannerAd
{
	public enum AndroidTransition { NONE }
}

public class AdfurikunUtility
{
	public class CustomSizeAd
	{
		public string appId;
		public Rect rect;
		public bool shown;
	}

	public struct Rect { public float x, y, width, height; }

	public static readonly AdfurikunUtility instance = new AdfurikunUtility();

	public float density = 2f;
	public readonly List<CustomSizeAd> ads = new List<CustomSizeAd>();

	public int addCustomSizeAd(string appId, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool show)
	{
		ads.Add(new CustomSizeAd { appId = appId, rect = new Rect { x = x, y = y, width = width, height = height }, shown = show });
		Debug.Log(string.Format("[ad] custom-size ad {0} for {1} at ({2}, {3}) size {4}x{5}", ads.Count - 1, appId, x, y, width, height));
		return ads.Count - 1;
	}

	public void showCustomSizeAd(int index)
	{
		ads[index].shown = true;
		Debug.Log("[ad] show custom-size ad " + index);
	}

	public void hideCustomSizeAd(int index)
	{
		ads[index].shown = false;
		Debug.Log("[ad] hide custom-size ad " + index);
	}

	public void showIntersAd(string appId, int index)
	{
		Debug.Log("[ad] interstitial ad " + index);
	}
}
