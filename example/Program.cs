// The start: does the engine player's part. It registers the scenes and assets, loads the first
// scene and runs frames at about 60 a second until stopped, or for the number of frames given.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		PlayerLoop.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "pet-game"));
		GameScenes.Register();
		Application.LoadLevel(GameScenes.FirstScene);
		var clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= frames; frame++) {
			PlayerLoop.Step();
			int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
	}
}
