/*
 * Switches Debug.isDebugBuild on to check the room's debug buttons, data clearing on load and
 * downloading a table from a url. Also checks that a release build drops the debug object and
 * ignores the same commands, that Serialize keeps a value across a reboot, and that a bundled
 * table ending in a line break loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DebugTests : GameTest
{
	/// <summary>The room again, as a debug build shows it.</summary>
	static void DebugRoom()
	{
		Boot();
		// The flag goes on only after boot, so the room is loaded again for its debug object to be
		// kept.
		Debug.isDebugBuild = true;
		Load("RoomScene");
	}

	[Fact]
	public void ADebugBuildPopsEveryFoodUnlocksTheCollectionAndPlacesTheDebugSweet()
	{
		DebugRoom();
		Press("DebugObject/PopAllButton");
		PlayerLoop.Run(40);
		Assert.Equal(30, Save.foods.Count);
		Assert.Equal(30, Object.FindObjectsOfType<Food>().Length);

		Press("DebugObject/CollectAllButton");
		Assert.True(Save.GetCollectionUnlock(0, 0));
		Assert.True(Save.GetCollectionUnlock(19, 7));

		Press("DebugObject/SweetButton/Button");
		Assert.Equal(2, Save.sweetId);
		// Placing the debug sweet leaves lastPopFoodTime at least ten minutes in the past.
		Assert.True((System.DateTime.Now - Save.lastPopFoodTime.Time).TotalMinutes >= 10);
	}

	[Fact]
	public void AReleaseBuildRemovesTheDebugObjectAndIgnoresTheDebugCommands()
	{
		Boot();
		Assert.Null(GameObject.Find("DebugObject"));
		var commands = new GameObject("Commands").AddComponent<DebugCommand>();
		System.DateTime popped = Save.lastPopFoodTime.Time;
		commands.OnPushYukkuriPopAllButton();
		commands.OnPushCollectAllCollectionButton();
		Assert.Equal(popped, Save.lastPopFoodTime.Time);
		Assert.Empty(Save.collectionUnlocks);
	}

	[Fact]
	public void ClearDataStartsAFreshSaveOnlyInADebugBuild()
	{
		Boot();
		Save.money = 500;
		GameData.Instance.Save();
		GameData.Instance.ClearData = true;
		GameData.Instance.Load();
		Assert.Equal(500, Save.money);

		Debug.isDebugBuild = true;
		GameData.Instance.Load();
		Assert.Equal(0, Save.money);
	}

	[System.Serializable]
	class Status
	{
		public int level;
		public List<string> names;
	}

	[Fact]
	public void SerializeKeepsAValueInPlayerPrefs()
	{
		Serialize.Save("status", new Status { level = 3, names = new List<string> { "しろ" } });
		Reboot();
		Status status = Serialize.Load<Status>("status");
		Assert.Equal(3, status.level);
		Assert.Equal(new[] { "しろ" }, status.names);
		Assert.Null(Serialize.Load<Status>("missing"));
	}

	[Fact]
	public void ADebugBuildDownloadsItsTableByUrl()
	{
		// Quoting is exercised: a comma inside quotes, doubled quotes standing for one, a quoted
		// line break, and a fourth column the header map leaves out.
		string csv = "ID,名前,説明,使わない\r\n1,\"あめ, あまい\",\"「\"\"おいしい\"\"」\",x\r\n3,\"\"\"クッキー\"\"\",\"一行目\n二行目\",y";
		// Port 0 lets the system pick a free loopback port; the listener stops at once so
		// HttpListener can take that port.
		var port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/table.csv";
		port.Stop();
		using (var server = new HttpListener()) {
			// HttpListener prefixes must end in '/', so the file name is cut off.
			server.Prefixes.Add(url.Replace("table.csv", string.Empty));
			server.Start();
			Task.Run(() => {
				HttpListenerContext context = server.GetContext();
				byte[] body = Encoding.UTF8.GetBytes(csv);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			});
			Debug.isDebugBuild = true;
			var table = new DownloadableSweetDataTableData();
			var host = new GameObject("Host").AddComponent<SingleInstance>();
			host.StartCoroutine(table.Load(url, "Datas/None", new Hashtable { { "ID", "id" }, { "名前", "name" }, { "説明", "description" } }));
			Until(() => { System.Threading.Thread.Sleep(5); return table.datas.Count > 0; }, 1000);

			Assert.Equal(new[] { 1, 3 }, table.datas.ConvertAll(d => d.id));
			Assert.Equal("あめ, あまい", table.datas[0].name);
			Assert.Equal("「\"おいしい\"」", table.datas[0].description);
			Assert.Equal("\"クッキー\"", table.datas[1].name);
			// A bare \n inside a quoted field comes back as \r\n.
			Assert.Equal("一行目\r\n二行目", table.datas[1].description);
		}
	}

	[Fact]
	public void ABundledTableEndingInALineBreakLoadsEveryRow()
	{
		Resources.Register("Datas/Trailing", new TextAsset { text = "ID,名前\r\n1,あめ\r\n3,クッキー\r\n" });
		var table = new DownloadableSweetDataTableData();
		IEnumerator load = table.Load(null, "Datas/Trailing", new Hashtable { { "ID", "id" }, { "名前", "name" } });
		// The coroutine is stepped to its end by hand, with no host object or frames.
		while (load.MoveNext()) { }
		Assert.Equal(new[] { "あめ", "クッキー" }, table.datas.ConvertAll(d => d.name));
	}
}
