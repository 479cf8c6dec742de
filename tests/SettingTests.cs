/*
 * Checks the settings scene, the tab bar, the screenshot share and the message list. Sound
 * switches write PlayerPrefs and set the mixer volumes, and a reboot must restore both. Messages
 * are added straight to the FelloPush list, then UpdateMessages refreshes the launcher's unread
 * count. The launcher, list and detail views are then walked through with their buttons and with a
 * launch from a message.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingTests : GameTest
{
	[Fact]
	public void SettingsSwitchTheSoundsAndShowTheHowToAndTheRecommendedApps()
	{
		Boot();
		Load("SettingScene");
		SettingTable table = Find<SettingTable>();
		Assert.Equal("SE on", table.SELabel.text);
		Assert.Equal("BGM on", table.BGMLabel.text);

		Press("SettingTable/SEButton");
		Press("SettingTable/BGMButton");
		Assert.Equal("SE off", table.SELabel.text);
		Assert.Equal("BGM off", table.BGMLabel.text);
		// Off is stored in PlayerPrefs as 0 and drives the mixer volume to -80.
		Assert.Equal(0, PlayerPrefs.GetInt("SE", 1));
		Assert.Equal(-80, Mixer("SEVolume"));
		Assert.Equal(-80, Mixer("BGMVolume"));
		// The switches survive a reboot through PlayerPrefs: the volumes are still -80 and the
		// labels still say off.
		Reboot();
		Assert.Equal(-80, Mixer("SEVolume"));
		Assert.Equal(-80, Mixer("BGMVolume"));
		Load("SettingScene");
		table = Find<SettingTable>();
		Assert.Equal("SE off", table.SELabel.text);
		Assert.Equal("BGM off", table.BGMLabel.text);
		Press("SettingTable/SEButton");
		Assert.Equal("SE on", table.SELabel.text);
		Assert.Equal(0, Mixer("SEVolume"));

		Press("SettingTable/HowtoButton");
		PlayerLoop.Step();
		// A second press while the how-to dialog is open does not open another one.
		Press("SettingTable/HowtoButton");
		PlayerLoop.Step();
		Assert.Single(Object.FindObjectsOfType<HowtoDialog>());
		Press("HowtoDialog/CloseButton");
		Until(() => Find<HowtoDialog>() == null, 60);

		Press("SettingTable/RecommendButton");
		Assert.Contains("UnityAdapter.showInstallAlertWithUrl()", Log);
	}

	[Fact]
	public void TheTabsMoveBetweenTheFiveScenes()
	{
		Boot();
		foreach (string tab in new[] { "Shop", "Collection", "Unlock", "Setting", "Room" }) {
			Press("Tab/" + tab + "Button");
			Arrive(tab + "Scene");
			Tab tabs = Find<Tab>();
			Assert.False(Button("Tab/" + tab + "Button").interactable);
			// After each move, only the current scene's tab button is disabled and the other four
			// are enabled.
			Assert.Equal(4, new[] { tabs.RoomButton, tabs.ShopButton, tabs.CollectionButton, tabs.UnlockButton, tabs.SettingButton }.Count(b => b.interactable));
		}
	}

	[Fact]
	public void TheTwitterButtonSharesAScreenshot()
	{
		Boot();
		Press("TwitterButton/Button");
		// The screenshot is written to the persistent data path before the share call, which may
		// take up to 30 frames to be logged.
		string screenshot = Application.persistentDataPath + "/screenshot.jpeg";
		Assert.True(File.Exists(screenshot));
		Until(() => Log.Contains("[share]"), 30);
		// The path is escaped because it may contain regex characters.
		Assert.Matches(@"\[share\] Twitter: #\S+ http://share\.example/d/game " + Regex.Escape(screenshot), Log);
	}

	[Fact]
	public void MessagesAreListedReadInTheWebViewAndOpenedFromALaunch()
	{
		Boot();
		Load("SettingScene");
		FelloPush fello = Find<FelloPush>();
		fello.messages.Add(new Message { message_id = "m1", title = "おしらせ1", url = "http://localhost/1", delivered_at = 86400 });
		// Only m2 has read = 1, so the launcher counts two unread.
		fello.messages.Add(new Message { message_id = "m2", title = "おしらせ2", url = "http://localhost/2", delivered_at = 90000, read = 1 });
		fello.messages.Add(new Message { message_id = "m3", title = "おしらせ3", url = "http://localhost/3", delivered_at = 0 });
		fello.UpdateMessages();
		MessageController controller = Find<MessageController>();
		Text launcher = controller.MessageLauncherTransform.Find("Container/Button/Text").GetComponent<Text>();
		Assert.Equal("お知らせ一覧を開く (未読 2 件)", launcher.text);

		Press("MessageController/MessageLauncher/Container/Button");
		PlayerLoop.Run(2);
		Assert.False(controller.MessageLauncherTransform.gameObject.activeSelf);
		Transform[] nodes = controller.MessageListContentTransform.Cast<Transform>().ToArray();
		// The list keeps the order the messages were added, not their delivery times.
		Assert.Equal(new[] { "おしらせ1", "おしらせ2", "おしらせ3" }, nodes.Select(n => n.Find("Button/Title").GetComponent<Text>().text));
		// The Read marker is active for the two messages with read 0.
		Assert.Equal(new[] { true, false, true }, nodes.Select(n => n.Find("Button/Read").gameObject.activeSelf));
		// delivered_at is in Unix seconds. 86400 is 1970-01-02 00:00 UTC, shown in local time.
		string date = new System.DateTime(1970, 1, 2, 0, 0, 0, System.DateTimeKind.Utc).ToLocalTime().ToString("yyyy/M/d H:mm:ss");
		Assert.Equal(date, nodes[0].Find("Button/Date").GetComponent<Text>().text);

		nodes[0].Find("Button").GetComponent<Button>().onClick.Invoke();
		PlayerLoop.Run(2);
		WebViewObject web = Find<WebViewObject>();
		Assert.Equal("http://localhost/1", web.url);
		Assert.True(web.visible);
		// Opening a message marks it read and drops the unread count to 1.
		Assert.Equal(1, fello.GetMessage("m1").read);
		Assert.Equal("お知らせ一覧を開く (未読 1 件)", launcher.text);

		Press("MessageController/MessageDetail/BackButton");
		PlayerLoop.Run(2);
		Assert.False(web.visible);
		Assert.True(controller.MessageListTransform.gameObject.activeSelf);
		Press("MessageController/MessageList/BackButton");
		PlayerLoop.Run(2);
		Assert.True(controller.MessageLauncherTransform.gameObject.activeSelf);

		// A launch payload with a message id opens that message's detail directly and marks it
		// read.
		controller.onLaunchFromMessage("{\"id\":\"m3\"}");
		PlayerLoop.Run(2);
		Assert.Equal("http://localhost/3", Find<WebViewObject>().url);
		Assert.Equal(1, fello.GetMessage("m3").read);
		Assert.True(controller.MessageDetailTransform.gameObject.activeSelf);
	}

	[Fact]
	public void TheLauncherShowsTheUnreadCountOnlyWhenThereIsOne()
	{
		Boot();
		Load("SettingScene");
		MessageController controller = Find<MessageController>();
		Text launcher = controller.MessageLauncherTransform.Find("Container/Button/Text").GetComponent<Text>();
		// With zero unread the count suffix is left out.
		controller.SetUnreadCount(0);
		Assert.Equal("お知らせ一覧を開く", launcher.text);
		controller.SetUnreadCount(12);
		Assert.Equal("お知らせ一覧を開く (未読 12 件)", launcher.text);
	}
}
