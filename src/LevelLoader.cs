using System.Collections;
using TordeRel;
using UnityEngine;

/// <summary>
/// Why a level scene is being loaded, beyond playing it: set only while a saved replay is loaded
/// for watching.
/// </summary>
public class LevelLoadIntention
{
	public readonly ReplaySavegame replaySavegame;

	public LevelLoadIntention(ReplaySavegame replaySavegame)
	{
		this.replaySavegame = replaySavegame;
	}
}

/// <summary>
/// Switches between the main menu and the level scenes, and leaves the boot scene for the main
/// menu once the shaders are warmed up. It lives on the persistent root, so the intention and the
/// main menu context survive the scene load.
/// </summary>
public class LevelLoader : InitializationBehaviour
{
	[SerializeField]
	private string mainMenuScene = "MainMenu";

	/// <summary>
	/// Null for a level loaded to play it; LevelStateMachine starts in StartReplay otherwise.
	/// </summary>
	public LevelLoadIntention levelLoadIntention { get; private set; }

	/// <summary>
	/// True once any level was loaded, so the main menu knows it is a return from a level.
	/// </summary>
	public bool hasLoadedLevel { get; private set; }

	private MainMenuContext mainMenuContext;
	private ShaderReferences shaderReferences;

	protected override IEnumerable AwakeEx()
	{
		DontDestroyOnLoad(transform.root.gameObject);

		yield return WaitAll(base.AwakeEx(), GetService(out mainMenuContext), GetService(out shaderReferences));
		shaderReferences.ProgressChanged += OnShaderReferencesProgressChanged;
	}

	private void OnShaderReferencesProgressChanged(float progress)
	{
		if (progress == 1f)
		{
			LoadMainMenu();
		}
	}

	public void LoadLevel(Level level)
	{
		levelLoadIntention = null;
		// Returning from the level opens the level selection again.
		mainMenuContext.context = MainMenuContext.Context.LevelSelection;
		LoadLevelScene(level);
	}

	/// <summary>
	/// Loads the replay's level; the level's ReplaySavegameLoader plays the replay once the level
	/// has entered Replay.
	/// </summary>
	public void LoadReplay(ReplaySavegame replaySavegame)
	{
		levelLoadIntention = new LevelLoadIntention(replaySavegame);
		// Returning from the replay opens the replay browser again.
		mainMenuContext.context = MainMenuContext.Context.ReplaySelection;
		LoadLevelScene(replaySavegame.level);
	}

	public void LoadMainMenu()
	{
		levelLoadIntention = null;
		Application.LoadLevel(mainMenuScene);
	}

	private void LoadLevelScene(Level level)
	{
		hasLoadedLevel = true;
		Application.LoadLevel(level.configuration.scene);
	}
}
