using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as the program does, in a fresh engine, and acts as the player on its objects.
/// </summary>
public static class Play
{
	public static readonly List<string> log = new List<string>();

	static Play()
	{
		Application.logMessageReceived += (message, stackTrace, type) => log.Add(type + ": " + message);
	}

	/// <summary>
	/// Starts the game with an empty persistent data folder and returns that folder; the platform is the engine stand-in's own (a Linux player) unless given,
	/// the edition the free one unless the full edition is asked for, a release build unless a development build is asked for.
	/// </summary>
	public static string Start(RuntimePlatform? platform = null, bool fullEdition = false, bool developmentBuild = false)
	{
		string save = Directory.CreateTempSubdirectory("game-").FullName;
		Restart(save, platform, fullEdition, developmentBuild);
		return save;
	}

	/// <summary>Starts the game again on the given persistent data folder, as a new run of the program.</summary>
	public static void Restart(string save, RuntimePlatform? platform = null, bool fullEdition = false, bool developmentBuild = false)
	{
		System.Environment.SetEnvironmentVariable("FULL_EDITION", fullEdition ? "1" : null);
		System.Environment.SetEnvironmentVariable("DEVELOPMENT_BUILD", developmentBuild ? "1" : null);
		Host.Reset();
		Application.persistentDataPath = save;
		if (platform.HasValue)
		{
			Application.platform = platform.Value;
		}
		log.Clear();
		Boot.Start();
		for (int frame = 0; frame < 60 && Application.loadedLevelName != Boot.MainMenuScene; frame++)
		{
			Host.RunFrame();
		}
		Host.RunFrames(2);
	}

	public static T The<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	/// <summary>The active object at a path, such as "MainMenuGUI/LevelSelection".</summary>
	public static GameObject At(string path)
	{
		GameObject found = GameObject.Find(path);
		Assert.True(found != null, "no active object " + path);
		return found;
	}

	/// <summary>Taps the UI button at a path (the pointer enters it, presses it and clicks it) and lets the screen transitions finish.</summary>
	public static void Click(string path)
	{
		Tap(path);
		Host.RunSeconds(0.5f);
	}

	/// <summary>Taps the UI button at a path, sending the events the UI sends, without waiting.</summary>
	public static void Tap(string path)
	{
		GameObject target = At(path);
		var pointer = new PointerEventData(EventSystem.current);
		ExecuteEvents.Execute<IPointerEnterHandler>(target, pointer, (handler, data) => handler.OnPointerEnter(pointer));
		ExecuteEvents.Execute<IPointerDownHandler>(target, pointer, (handler, data) => handler.OnPointerDown(pointer));
		target.GetComponent<UnityEngine.UI.Button>().OnPointerClick(pointer);
	}

	/// <summary>
	/// A finger pressed on the UI slider at a path where its value stands and dragged along it to the point at fraction
	/// of its width from the left, sending the events the UI sends; screen points come through its GUI camera.
	/// </summary>
	public static void Slide(string path, float fraction)
	{
		GameObject target = At(path);
		var corners = new Vector3[4];
		((RectTransform)target.transform).GetWorldCorners(corners);
		Camera camera = target.GetComponentInParent<Canvas>().worldCamera;
		Vector2 Along(float along) => RectTransformUtility.WorldToScreenPoint(camera, Vector3.Lerp((corners[0] + corners[1]) / 2f, (corners[2] + corners[3]) / 2f, along));
		var pointer = new PointerEventData(EventSystem.current) { position = Along(target.GetComponent<UnityEngine.UI.Slider>().value) };
		ExecuteEvents.Execute<IPointerDownHandler>(target, pointer, (handler, data) => handler.OnPointerDown(pointer));
		pointer.position = Along(fraction);
		ExecuteEvents.Execute<IDragHandler>(target, pointer, (handler, data) => handler.OnDrag(pointer));
	}

	public static string TextAt(string path)
	{
		return At(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	public static bool Shows(string path)
	{
		return GameObject.Find(path + "/Shown") != null;
	}

	/// <summary>The main menu's screens by the screen that opens each, and the button there that opens it.</summary>
	static readonly Dictionary<string, string[]> openers = new Dictionary<string, string[]>
	{
		{ "LevelPackageSelection", new[] { "Title", "Title/Content/Play" } },
		{ "LevelSelection", new[] { "LevelPackageSelection", null } },
		{ "Options", new[] { "Title", "Title/Content/Options" } },
		{ "ReplaySavegameBrowser", new[] { "Title", "Title/Content/Replays" } },
	};

	/// <summary>
	/// Opens a main menu screen as the player does: back to a screen on its way from the title, then on by the
	/// buttons; the level selection opens the selected package.
	/// </summary>
	public static void Open(string screen)
	{
		var way = new List<string> { screen };
		while (openers.ContainsKey(way[0]))
		{
			way.Insert(0, openers[way[0]][0]);
		}
		var layers = The<TordeRel.LayerManager>();
		int at;
		while ((at = way.FindIndex(s => layers.IsSet("Screens", s))) < 0)
		{
			Click("MainMenuGUI/" + new[] { "LevelSelection", "LevelPackageSelection", "Options", "ReplaySavegameBrowser", "Shop" }
				.First(s => layers.IsSet("Screens", s)) + "/Content/Back");
		}
		for (int i = at + 1; i < way.Count; i++)
		{
			Click("MainMenuGUI/" + (openers[way[i]][1] ?? "LevelPackageSelection/Content/Packages/Content/"
				+ The<Levels>().selectedLevelPackage.configuration.id + "/Unlocked/Shown/Open"));
		}
	}

	/// <summary>Starts the selected level from the level selection, as the player does.</summary>
	public static void StartSelectedLevel()
	{
		Open("LevelSelection");
		Click("MainMenuGUI/LevelSelection/Content/Details/Unlocked/Shown/Start");
	}

	/// <summary>Progress of an earlier run that reached a level: its package unlocked and the levels before it in the package passed.</summary>
	public static void Reached(string id)
	{
		Level level = The<Levels>().levels.First(l => l.configuration.id == id);
		level.levelPackage.Unlock();
		for (Level previous = level.previous; previous != null; previous = previous.previous)
		{
			previous.isPassed = true;
		}
	}

	/// <summary>Savegames of an earlier run: a bridge "Arch" and a replay "Run" stored for a level.</summary>
	public static void Stored(Level level)
	{
		The<BridgeSavegameStorage>().WriteSavegame(level.CreateBridgeSavegame("Arch"), new byte[] { 1 });
		The<BridgeSavegameStorage>().WriteSavegameMetaData();
		The<ReplaySavegameStorage>().WriteSavegame(level.CreateReplaySavegame("Run", 100, ScoringResult.LevelSolved), new byte[] { 1 });
		The<ReplaySavegameStorage>().WriteSavegameMetaData();
	}

	/// <summary>Starts a level of an unlocked package from the main menu: its package, its entry, then Start.</summary>
	public static void StartLevel(string id)
	{
		Level level = The<Levels>().levels.First(l => l.configuration.id == id);
		Open("LevelPackageSelection");
		Click("MainMenuGUI/LevelPackageSelection/Content/Packages/Content/" + level.levelPackage.configuration.id + "/Unlocked/Shown/Open");
		Click("MainMenuGUI/LevelSelection/Content/Levels/Content/" + id);
		Click("MainMenuGUI/LevelSelection/Content/Details/Unlocked/Shown/Start");
	}

	/// <summary>The screen point of a point of the construction plane.</summary>
	public static Vector2 ScreenAt(Vector2 plane)
	{
		return Camera.main.WorldToScreenPoint(BridgeController.CoordWorld(plane));
	}

	/// <summary>A finger pressed at one plane point, dragged to another and lifted.</summary>
	public static void Drag(Vector2 from, Vector2 to)
	{
		OldFingerGestures.FingerGestures.Press(ScreenAt(from));
		OldFingerGestures.FingerGestures.DragTo(ScreenAt(Vector2.Lerp(from, to, 0.5f)));
		OldFingerGestures.FingerGestures.DragTo(ScreenAt(to));
		OldFingerGestures.FingerGestures.Release(ScreenAt(to));
		Host.RunFrames(2);
	}
}
