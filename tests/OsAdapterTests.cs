/*
 * Checks the device adapter: its setup runs once across scene loads, each static call is logged as
 * a UnityAdapter call, and an answer arriving as JSON carrying a complationId reaches the callback
 * registered under that id. It also checks how SNS codes map to services and where ads are placed,
 * shown and hidden.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OsAdapterTests : GameTest
{
	/// <summary>
	/// Reads the id of the last logged call of that name: the first number after its opening
	/// bracket, which answers quote back.
	/// </summary>
	string LastId(string call)
	{
		return Regex.Matches(Log, call + @"\((\d+)")[^1].Groups[1].Value;
	}

	[Fact]
	public void TheAdapterSetsUpOnceCallsTheDeviceAndHandsTheAnswersBack()
	{
		Boot();
		Load("ShopScene");
		Load("RoomScene");
		// After a boot and two more scene loads, each setup line is still logged exactly once.
		Assert.Single(Regex.Matches(Log, @"UnityAdapter\.setAplinkId\(APLINK_ID\)"));
		Assert.Single(Regex.Matches(Log, @"UnityAdapter\.startGoogleAnalytics\(GA_TRACKING_ID\)"));
		Assert.Single(Regex.Matches(Log, @"\[analytics\] start tracking"));

		OsAdapter.showGoodAd();
		OsAdapter.openUrl("http://localhost/app");
		OsAdapter.analyticsPageView("Room");
		OsAdapter.analyticsEvent("Game", "Tap", "Pet", 3);
		OsAdapter.setAppBankFelloAppId("FELLO_ID");
		OsAdapter.showInstallAlertWithUrl("http://localhost/apps");
		foreach (string call in new[] { "showGoodAd()", "openUrl(http://localhost/app)", "analyticsPageView(Room)", "analyticsEvent(Game, Tap, Pet, 3)",
			"setAppBankFelloAppId(FELLO_ID)", "showInstallAlertWithUrl(http://localhost/apps)" }) {
			Assert.Contains("UnityAdapter." + call, Log);
		}

		OsAdapter adapter = Find<OsAdapter>();
		bool? shared = null;
		OsAdapter.shareWithAnyService("http://localhost/share", "/tmp/a.png", ok => shared = ok);
		adapter.didShareAnyService("{\"complationId\":" + Regex.Matches(Log, @"shareWithAnyService\(http://localhost/share, /tmp/a.png, (\d+)\)")[^1].Groups[1].Value + ",\"isSuccess\":true}");
		Assert.True(shared);

		bool? reviewed = null;
		OsAdapter.showReviewAlert("t", "m", "y", "n", "later", ok => reviewed = ok);
		adapter.didReview("{\"complationId\":" + LastId("showReviewAlert") + ",\"isSuccess\":false}");
		Assert.False(reviewed);
	}

	[Fact]
	public void SnsCodesMapToTheirServices()
	{
		Boot();
		var answers = new List<OsAdapter.SnsType>();
		OsAdapter.snsShare("title", "message", (type, ok) => answers.Add(type));
		string id = LastId("snsShare");
		// Codes 0 to 3 give None, Facebook, Twitter and LINE, and 9 falls back to None; one id
		// answered five times calls the single snsShare callback five times.
		foreach (int code in new[] { 0, 1, 2, 3, 9 }) {
			Find<OsAdapter>().didSnsShare("{\"complationId\":" + id + ",\"snsType\":" + code + ",\"isSuccess\":true}");
		}
		Assert.Equal(new[] { OsAdapter.SnsType.None, OsAdapter.SnsType.Facebook, OsAdapter.SnsType.Twitter, OsAdapter.SnsType.LINE, OsAdapter.SnsType.None }, answers);
	}

	[Fact]
	public void TheRoomsAdIsPlacedOverItsObjectShownOrHiddenAndHiddenWhenItGoes()
	{
		Boot();
		AdfuriAd ad = Find<AdfuriAd>();
		AdfurikunUtility.CustomSizeAd placed = AdfurikunUtility.instance.ads.Last();
		Assert.Equal("ADFURIKUN_APP_ID", placed.appId);
		// The room's ad sits at the top left, the stub screen's full 640 width and 100 high, and
		// the ad object's own mesh is not drawn.
		Assert.Equal(new[] { 0f, 0f, 640f, 100f }, new[] { placed.rect.x, placed.rect.y, placed.rect.width, placed.rect.height });
		Assert.True(placed.shown);
		Assert.False(ad.GetComponent<MeshRenderer>().enabled);

		ad.Hide();
		Assert.False(placed.shown);
		ad.Show();
		Assert.True(placed.shown);
		Load("ShopScene");
		Assert.False(placed.shown);
	}

	[Fact]
	public void AnAdIsCentredOverItsObjectBySizeAndDensityAndNeedsAnAppId()
	{
		Boot();
		int count = AdfurikunUtility.instance.ads.Count;
		AdfuriAd none = new GameObject("NoAd").AddComponent<AdfuriAd>();
		AdfuriAd rect = new GameObject("Rectangle").AddComponent<AdfuriAd>();
		rect.adType = AdfuriAd.AdType.Rectangle;
		rect.appIdAndroid = "ADFURIKUN_APP_ID";
		rect.transform.position = new Vector3(320, 480);
		PlayerLoop.Step();
		none.Show();

		Assert.Equal(count + 1, AdfurikunUtility.instance.ads.Count);
		AdfurikunUtility.Rect placed = AdfurikunUtility.instance.ads.Last().rect;
		// The Rectangle ad is 600 by 500, centred on (320, 480): x = 320 - 300 = 20 and y = 480 -
		// 250 = 230. The ad without an app id adds no entry, so the count grows by one.
		Assert.Equal(new[] { 20f, 230f, 600f, 500f }, new[] { placed.x, placed.y, placed.width, placed.height });
	}
}
