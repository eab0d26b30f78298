using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part at start: loads the data files that ship with the game into text assets, registers a
/// builder for each scene (the main menu, the levels, the SMS billing demo and the debug screens) and builds the
/// boot scene, which loads the main menu once its loading is done.
/// </summary>
public static class Boot
{
	public const string MainMenuScene = "MainMenu";
	public const string PixtelDemoScene = "PixtelDemo";
	public const string AudioTestScene = "AudioTest";
	public const string FlurryTestErrorScene = "FlurryTestError";
	public const string DummyReplayScene = "DummyReplay";

	private static readonly Dictionary<string, TextAsset> dataFiles = new Dictionary<string, TextAsset>();

	public static void Start()
	{
		// A development build is a start setting: DEVELOPMENT_BUILD=1.
		Debug.isDebugBuild = Environment.GetEnvironmentVariable("DEVELOPMENT_BUILD") == "1";
		LoadDataFiles();
		Host.RegisterScene(MainMenuScene, Scenes.MainMenu);
		Host.RegisterScene(PixtelDemoScene, Scenes.PixtelDemo);
		foreach (string scene in LevelScenes())
		{
			Host.RegisterScene(scene, () => Scenes.Level(scene));
		}
		Host.RegisterScene(AudioTestScene, Scenes.AudioTest);
		Host.RegisterScene(FlurryTestErrorScene, Scenes.FlurryTestError);
		Host.RegisterScene(DummyReplayScene, Scenes.DummyReplay);
		Scenes.GameRoot();
	}

	/// <summary>A data file by its name without extension, such as "Levels".</summary>
	public static TextAsset Data(string name)
	{
		return dataFiles[name];
	}

	private static void LoadDataFiles()
	{
		foreach (string path in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data")))
		{
			var asset = new TextAsset(File.ReadAllBytes(path));
			asset.name = Path.GetFileNameWithoutExtension(path);
			dataFiles[asset.name] = asset;
		}
	}

	/// <summary>The scene names of the level sheet, read with the game's own sheet reader.</summary>
	private static List<string> LevelScenes()
	{
		var scenes = new List<string>();
		Configuration.ReadLines(Data("Levels"), csv => scenes.Add(new LevelConfiguration(csv).scene));
		return scenes;
	}
}
