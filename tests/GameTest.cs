using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs on a fresh world with its own persistentDataPath; what the game logs is
/// kept in Log.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		PlayerLoop.Reset(Path.Combine(Path.GetTempPath(), "pet-game-tests", Guid.NewGuid().ToString("N")));
		GameScenes.Register();
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected string Log { get { return log.ToString(); } }

	protected static ref SaveData Save { get { return ref GameData.Instance.saveData; } }

	protected static float Mixer(string name)
	{
		float value;
		Resources.Load<UnityEngine.Audio.AudioMixer>("Sounds/Sound").GetFloat(name, out value);
		return value;
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static void Until(Func<bool> condition, int maxFrames = 6000)
	{
		Assert.True(PlayerLoop.RunUntil(condition, maxFrames), "the game never got there");
	}

	/// <summary>Starts the game from its first scene and waits for the room.</summary>
	protected static Pet Boot()
	{
		Application.LoadLevel(GameScenes.FirstScene);
		Until(() => Application.loadedLevelName == "RoomScene" && Find<Pet>() != null);
		PlayerLoop.Step();
		return Find<Pet>();
	}

	/// <summary>Saves, then starts the game anew on the same save.</summary>
	protected static Pet Reboot()
	{
		GameData.Instance.Save();
		PlayerLoop.Reset(Application.persistentDataPath);
		GameScenes.Register();
		return Boot();
	}

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Arrive(scene);
	}

	/// <summary>Waits for the scene and for the Start of what its own Start made.</summary>
	protected static void Arrive(string scene)
	{
		Until(() => Application.loadedLevelName == scene);
		PlayerLoop.Run(2);
	}

	protected static UnityEngine.UI.Button Button(string path)
	{
		string[] parts = path.Split('/');
		GameObject go = GameObject.Find(parts[0]);
		Transform t = parts.Length > 1 ? go.transform.Find(string.Join("/", parts.Skip(1))) : go.transform;
		return t.GetComponent<UnityEngine.UI.Button>();
	}

	/// <summary>Plays the phone's part: answers the last select dialog of that title.</summary>
	protected void AnswerSelectDialog(string title, bool yes)
	{
		string id = Regex.Matches(Log, @"showSelectDialog\((\d+), " + title)[^1].Groups[1].Value;
		Find<OsAdapter>().didSelectDialog("{\"complationId\":" + id + ",\"isYes\":" + (yes ? "true" : "false") + "}");
	}

	protected static void Press(string path)
	{
		Button(path).onClick.Invoke();
	}
}
