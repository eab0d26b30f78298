using System;
using UnityEngine;

/// <summary>
/// The start: boots the game as the engine would and runs its frames, printing the log. A second argument names
/// the scene to open instead of the main menu, once the boot scene has loaded it.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
		Console.WriteLine("Persistent data: " + Application.persistentDataPath);
		Boot.Start();
		if (args.Length > 1)
		{
			while (Application.loadedLevelName != Boot.MainMenuScene)
			{
				Host.RunFrame();
			}
			Application.LoadLevel(args[1]);
		}
		Host.RunFrames(frames);
		Host.Quit();
		Console.WriteLine("Ran " + Time.frameCount + " frames in scene " + Application.loadedLevelName + ".");
		return 0;
	}
}
