using System;
using TordeRel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

/// <summary>
/// Builds the scenes' objects with the game's real classes, as the engine would load them from the scene
/// files (which do not exist here): the persistent GameRoot, the main menu and the level scenes.
/// </summary>
public static partial class Scenes
{
	/// <summary>The persistent GameRoot of the boot scene, kept across scene loads.</summary>
	public static GameObject GameRoot()
	{
		// A copy of the root in a scene loaded again goes, so the first one stays the only one.
		GameObject root = Make.Object("GameRoot", null, typeof(SingleGameObjectWithName),
			typeof(HierarchyServicesProvider), typeof(Configuration), typeof(Localizer), typeof(Profile),
			typeof(ProfileSerializer), typeof(ProfileStorage), typeof(AutomaticProfileSaver), typeof(Levels),
			typeof(MainMenuContext), typeof(LevelLoader), typeof(NextLevelRequest), typeof(BridgeSavegameStorage),
			typeof(ReplaySavegameStorage), typeof(BridgeConstructorApplication), typeof(StuntsTracker),
			typeof(CheatingObserver), typeof(Cheat), typeof(AudioController), typeof(Options), typeof(MusicSelection), typeof(ShaderReferences), typeof(ReplayContext));
		LoadingScreen(root);
		root.GetComponent<AudioController>().AudioCategories = new[] { new AudioCategory { Name = "Music" }, new AudioCategory { Name = "Default", AudioItems = new[]
		{
			Sound("LevelSuccess", 2f), Sound("LevelFail", 2f), Sound("WaterSplash", 1f), Sound("EngineStart", 1f),
			new AudioItem { Name = "EngineRunning", Loop = true }, new AudioItem { Name = "CountScore", Loop = true },
			Sound("BuildLink", 0.5f), Sound("BuildError", 0.5f)
		} } };
		var configuration = root.GetComponent<Configuration>();
		Make.Set(configuration, "levelPackageConfigurationsFile", Boot.Data("LevelPackages"));
		Make.Set(configuration, "levelConfigurationsFile", Boot.Data("Levels"));
		Make.Set(configuration, "vehicleConfigurationsFile", Boot.Data("Vehicles"));
		Make.Set(configuration, "tutorialStepConfigurationsFile", Boot.Data("TutorialSteps"));
		Make.Set(configuration, "coinPackageConfigurationsFile", Boot.Data("CoinPackages"));
		Make.Set(configuration, "nonConsumableConfigurationsFile", Boot.Data("NonConsumables"));
		Make.Set(root.GetComponent<Localizer>(), "localizationFile", Boot.Data("Localization"));
		// The edition is a start setting, read before the root wakes: FULL_EDITION=1 starts the full edition.
		root.GetComponent<BridgeConstructorApplication>().isFreeVersion = Environment.GetEnvironmentVariable("FULL_EDITION") != "1";
		Store(root);
		Services(root);
		ButtonColors(root);
		Screenshots(root);
		root.SetActive(true);
		return root;
	}

	/// <summary>An audio item that plays once, with a silent clip of the given length.</summary>
	private static AudioItem Sound(string id, float seconds)
	{
		return new AudioItem { Name = id, Clip = AudioClip.Create(id, (int)(seconds * 44100), 1, 44100, false) };
	}

	/// <summary>
	/// The main menu, at the default frame rate: the package carousel, the level carousel of the selected package and its
	/// details.
	/// </summary>
	public static void MainMenu()
	{
		GameObject root = Make.Object("GameRoot", null, typeof(HierarchyServicesProvider), typeof(LayerManager),
			typeof(SetMainMenuContextOnReturnFromLevel), typeof(NextLevelSetter), typeof(FrameRate));
		Make.Layers(root.GetComponent<LayerManager>(), "Screens", "Title", "Windows", "");

		Transform gui = Canvas("MainMenuGUI");
		Text(gui, "Coins", typeof(CoinsText));
		Text(gui, "UnlockItems", typeof(TotalUnlockItemsText));

		Transform title = Screen(gui, "Title");
		LayerButton(title, "Play", "Screens", "LevelPackageSelection");
		LayerButton(title, "Options", "Screens", "Options");
		BrowserButton(title, "Replays", "ReplaySavegameBrowser", "Title", string.Empty);
		Make.Object("Exit", title, typeof(UnityEngine.UI.Button), typeof(ExitButton));
		Shown(title, "FreeEdition", typeof(IsFreeVersionVisibility));

		Transform packages = Screen(gui, "LevelPackageSelection");
		GameObject packageEntry = Make.Prefab("LevelPackageEntry", entry =>
		{
			Text(entry.transform, "Name", typeof(LevelPackageNameText));
			Text(entry.transform, "UnlockItems", typeof(LevelPackageUnlockItemsText));
			Make.Object("Sprite", entry.transform, typeof(Image), typeof(LevelPackageSprite));
			LayerButton(Shown(entry.transform, "Unlocked", typeof(IsLevelPackageUnlockedVisibility)).transform.GetChild(0), "Open", "Screens", "LevelSelection",
				typeof(SelectLevelPackageButton));
			Shown(entry.transform, "PreviousFinished", typeof(IsPreviousPackageFinishedVisibility));
			// Only a locked package tells how it unlocks; where coins unlock it, also its price and whether the coins suffice.
			Transform locked = Unless(entry.transform, "Locked", typeof(IsLevelPackageUnlockedVisibility));
			Text(locked, "UnlockConditions", typeof(LevelPackageUnlockConditionsText));
			Transform coins = Shown(locked, "Coins", typeof(IsFreeVersionAndNotUpgradedVisibility)).transform.GetChild(0);
			TokenText(coins, "Cost", typeof(LevelPackageCostTokenText), "LC_LevelPackage_Cost", "{cost}");
			Shown(coins, "Affordable", typeof(IsLevelPackageBuyableVisibility));
			Transform buy = Make.Object("Buy", locked, typeof(IsLevelPackageUnlockableWithCoinsVisibility)).transform;
			Make.Object("Button", buy, typeof(UnityEngine.UI.Button), typeof(CanvasGroup), typeof(IsLevelPackageUnlockableWithCoinsInteractability),
				typeof(BuyLevelPackageButton));
			Transform unlock = Make.Object("Unlock", locked, typeof(IsLevelPackageUnlockableWithoutCoinsVisibility)).transform;
			Make.Object("Button", unlock, typeof(UnityEngine.UI.Button), typeof(UnlockLevelPackageButton));
		}, typeof(LevelPackageRootBinding), typeof(UnityEngine.UI.Button), typeof(SelectLevelPackageButton));
		Carousel(packages, "Packages", typeof(LevelPackageBrowser), "levelPackageEntryPrefab", packageEntry);
		TokenText(packages, "GlobalScore", typeof(GlobalScoreText), "LC_LevelPackages_GlobalScore", "{score}");
		LayerButton(packages, "Back", "Screens", "Title", typeof(Image), typeof(BackButton));

		Transform levels = Screen(gui, "LevelSelection");
		GameObject levelEntry = Make.Prefab("LevelEntry", entry =>
		{
			Text(entry.transform, "Index", typeof(LevelIndexText));
			Text(entry.transform, "Name", typeof(LevelNameText));
			Text(entry.transform, "Score", typeof(LevelScoreText));
			Shown(entry.transform, "Unlocked", typeof(IsLevelUnlockedVisibility));
			Shown(entry.transform, "Passed", typeof(IsLevelPassedVisibility));
			Shown(entry.transform, "Selected", typeof(IsLevelSelectedVisibility));
			// The mark shows only on a level that has an unlock item, as in the details.
			Shown(Shown(entry.transform, "UnlockItem", typeof(DoesLevelHaveUnlockItemsVisibility)).transform.GetChild(0), "Collected", typeof(IsUnlockItemCollectedVisibility));
		}, typeof(LevelRootBinding), typeof(UnityEngine.UI.Button), typeof(SelectLevelButton));
		GameObject browser = Carousel(levels, "Levels", typeof(LevelBrowser), "levelEntryPrefab", levelEntry);
		Make.Set(browser.GetComponent<LevelBrowser>(), "startPaddingEntryPrefab", Make.Prefab("Padding", null));

		Transform details = Make.Object("Details", levels, typeof(SelectedLevelBinding), typeof(IsAnyLevelSelectedVisibility)).transform;
		Text(details, "Name", typeof(LevelNameText));
		Text(details, "Index", typeof(LevelIndexText));
		Text(details, "HighScore", typeof(SelectedLevelHighScoreText));
		Text(details, "Vehicle", typeof(SelectedLevelVehicleText));
		Text(details, "Budget", typeof(LevelBudgetLabel));
		Text(details, "Objectives", typeof(LevelObjectivesText));
		Thumbnail(details);
		LevelDetails(details);
		Transform materials = Make.Object("Materials", details).transform;
		foreach (BridgeLinkType material in new[] { BridgeLinkType.Wood, BridgeLinkType.Steel, BridgeLinkType.Cable })
		{
			Component available = Shown(materials, material.ToString(), typeof(IsMaterialAvailableVisibility));
			Make.Set(available.gameObject.AddComponent<MaterialBinding>(), "material", material);
		}
		Make.Object("Start", Shown(details, "Unlocked", typeof(IsLevelUnlockedVisibility)).transform.GetChild(0), typeof(UnityEngine.UI.Button), typeof(StartLevelButton));
		LayerButton(levels, "Back", "Screens", "LevelPackageSelection", typeof(Image), typeof(BackButton));

		ReplayBrowser(gui, "Title", string.Empty, ReplayContext.ReplayContexts.MainMenuReplayBrowser).gameObject.AddComponent<MainMenuReplaySavegameLoader>();

		Transform options = Screen(gui, "Options");
		GameObject music = Make.Object("MusicVolume", options, typeof(Slider), typeof(MusicVolumeSlider));
		music.GetComponent<Slider>().onValueChanged.AddListener(value => music.GetComponent<MusicVolumeSlider>().OnSliderValueChanged());
		GameObject effects = Make.Object("EffectVolume", options, typeof(Slider), typeof(EffectVolumeSlider));
		effects.GetComponent<Slider>().onValueChanged.AddListener(value => effects.GetComponent<EffectVolumeSlider>().OnSliderValueChanged());
		LayerButton(options, "Back", "Screens", "Title", typeof(Image), typeof(BackButton));
		ScreenAnimations(root, gui);
		Shop(gui);
		PackageSprites(root);
		MainMenuServices(root, gui);
		MainMenuAudio(root);

		InFrontOfCamera(gui);
		root.SetActive(true);
		gui.gameObject.SetActive(true);
	}

	/// <summary>The level's stored bridges: select, load, rename and delete each; Back and Load set the screens that its opener sets.</summary>
	private static void ConstructionBrowser(Transform gui)
	{
		Transform list = LevelSavegameBrowser(gui, "ConstructionBrowser", typeof(BridgeSavegameBrowser), typeof(HasBridgeSavegamesBinding));
		// The loader sits in its browser's screen, so the level's replay browser finds the replay loader.
		list.parent.gameObject.AddComponent<BridgeSavegameLoader>();
		SavegameGrid(list, typeof(BridgeSavegameGridItems), "ConstructionBrowser", typeof(SavegameToBridgeSavegameBinding),
			typeof(BridgeSavegameRenameDialog), typeof(BridgeSavegameDeleteDialog));
	}

	/// <summary>
	/// A level's savegame browser, left for the screens that its HUD button sets: only the level's own savegames are listed,
	/// so whether there are any asks the level alone. Returns the list, shown while there are any.
	/// </summary>
	private static Transform LevelSavegameBrowser(Transform gui, string name, Type browserType, Type hasSavegamesBindingType)
	{
		Transform browser = SavegameBrowser(gui, name, browserType, typeof(EnumerableSelectedLevelBinding), hasSavegamesBindingType, string.Empty, string.Empty);
		return Make.Object("Savegames", browser, typeof(HasSavegamesVisibility)).transform;
	}

	/// <summary>
	/// A savegame browser's screen: the browser (on the screen's object, found by its name) with the screens that its Back
	/// and Load set unless its opener sets others, the levels it lists and whether any has savegames, its header, the text
	/// shown when there are none, and Back.
	/// </summary>
	private static Transform SavegameBrowser(Transform gui, string name, Type browserType, Type levelsBindingType, Type hasSavegamesBindingType, string stateAfterBack, string stateAfterLoad)
	{
		Transform browser = Screen(gui, name);
		Component component = Named(browser.parent, browserType);
		Make.Set(component, "stateAfterBackButton", stateAfterBack);
		Make.Set(component, "stateAfterLoadButton", stateAfterLoad);
		browser.gameObject.AddComponent<LevelsBinding>();
		browser.gameObject.AddComponent(levelsBindingType);
		browser.gameObject.AddComponent(hasSavegamesBindingType);
		Text(browser, "Header", typeof(SavegameBrowserHeaderText));
		Text(Unless(browser, "NoFiles", typeof(HasSavegamesVisibility)), "Text", typeof(SavegameBrowserNoSavegamesAvailableText));
		// Back sits in the screen's top left corner, where no listed savegame lies over it.
		Make.Object("Back", browser, typeof(UnityEngine.UI.Button), typeof(Image), typeof(SavegameBrowserBackButton), typeof(BackButton))
			.transform.localPosition = new Vector3(-UnityEngine.Screen.width / 2f + 60f, UnityEngine.Screen.height / 2f - 60f, 0f);
		return browser;
	}

	/// <summary>
	/// The main menu's stored replays, a grid for each level that has any: each replay is loaded (by the scene's replay loader,
	/// setting the given replay context), renamed or deleted; Back and Load set the given screens.
	/// </summary>
	private static Transform ReplayBrowser(Transform gui, string stateAfterBack, string stateAfterLoad, ReplayContext.ReplayContexts loadContext)
	{
		Transform replays = SavegameBrowser(gui, "ReplaySavegameBrowser", typeof(ReplaySavegameBrowser), typeof(AllLevelsBinding), typeof(HasReplaySavegamesBinding), stateAfterBack, stateAfterLoad);
		GameObject replayLevels = Make.Object("Levels", replays, typeof(LevelsBinding), typeof(LevelsWithReplaySavegamesBinding),
			typeof(LevelGridItemPrefabProvider), typeof(LevelGrid), typeof(LevelGridItems));
		Make.Set(replayLevels.GetComponent<LevelGridItemPrefabProvider>(), "_prefab", Make.Prefab("LevelItem", item =>
		{
			Text(item.transform, "Name", typeof(LevelNameText));
			SavegameGrid(item.transform, typeof(ReplaySavegameGridItems), "ReplaySavegameBrowser", typeof(SavegameToReplaySavegameBinding),
				typeof(ReplaySavegameRenameDialog), typeof(ReplaySavegameDeleteDialog), loadContext);
		}, typeof(LevelRootBinding)));
		return replays;
	}

	/// <summary>
	/// The grid of a level's stored bridges or replays: each item selects its savegame on a click, and loads,
	/// renames or deletes it; the browser screen stays open after a rename or delete. A replay's load sets the replay context.
	/// </summary>
	private static void SavegameGrid(Transform parent, Type itemsType, string browserScreen, Type bindingType, Type renameType, Type deleteType,
		ReplayContext.ReplayContexts? replayLoadContext = null)
	{
		bool isReplay = replayLoadContext.HasValue;
		GameObject grid = Make.Object("Grid", parent, typeof(SavegameGridItemPrefabProvider), typeof(SavegameGrid), itemsType);
		Make.Set(grid.GetComponent<SavegameGridItemPrefabProvider>(), "_prefab", Make.Prefab("Savegame", item =>
		{
			Text(item.transform, "Name", typeof(SavegameNameText));
			Text(item.transform, "LastWrite", typeof(SavegameLastWriteTimeText));
			// Saved hidden, so that its texts wake only in a replay browser, which has replays to show.
			Transform replay = Shown(item.transform, "Replay", typeof(IsReplaySavegameBrowserVisibility)).transform.GetChild(0);
			replay.gameObject.SetActive(false);
			Text(replay, "Score", typeof(ReplaySavegameScoreText));
			Shown(replay, "Finished", typeof(IsReplayLevelFinishedVisibility));
			Shown(item.transform, "Selected", typeof(IsSavegameSelectedVisibility));
			// The load button takes the item's savegame through its typed binding; it can be used while one is bound and any exist.
			GameObject load = Make.Object("Load", item.transform, typeof(UnityEngine.UI.Button), typeof(CanvasGroup),
				isReplay ? typeof(ReplaySavegameToSavegameBinding) : typeof(BridgeSavegameToSavegameBinding),
				typeof(SavegameBrowserLoadButtonInteractability), typeof(SavegameBrowserLoadButton));
			if (isReplay)
			{
				load.AddComponent<ReplayContextButton>().context = replayLoadContext.Value;
			}
			GameObject rename = Make.Object("Rename", item.transform, renameType, typeof(SavegameRenameDialogNameBinding));
			Make.Set(rename.GetComponent(renameType), "layer", "Screens");
			Make.Set(rename.GetComponent(renameType), "stateAfterRename", browserScreen);
			Make.Set(rename.GetComponent(renameType), "stateAfterCancel", browserScreen);
			NameField(rename.transform);
			Make.Object("Rename", rename.transform, typeof(UnityEngine.UI.Button), typeof(SavegameRenameDialogRenameButton));
			Make.Object("Cancel", rename.transform, typeof(UnityEngine.UI.Button), typeof(SavegameRenameDialogeCancelButton));
			GameObject delete = Make.Object("Delete", item.transform, deleteType);
			Make.Set(delete.GetComponent(deleteType), "layer", "Screens");
			Make.Set(delete.GetComponent(deleteType), "stateAfterDelete", browserScreen);
			Make.Set(delete.GetComponent(deleteType), "stateAfterCancel", browserScreen);
			Make.Object("Delete", delete.transform, typeof(UnityEngine.UI.Button), typeof(SavegameDeleteDialogDeleteButton));
			Make.Object("Cancel", delete.transform, typeof(UnityEngine.UI.Button), typeof(SavegameDeleteDialogCancelButton));
		}, typeof(SavegameRootBinding), bindingType, typeof(UnityEngine.UI.Button), typeof(SavegameBrowserSelectButton)));
	}

	/// <summary>
	/// A window of the "Windows" layer that saves a bridge or a replay under the typed name (the dialog is on the window's
	/// object, found by its name; its opener sets the windows that Save and Cancel set).
	/// </summary>
	private static void SaveDialog(Transform gui, string window, Type dialogType)
	{
		Transform save = Screen(gui, window, "Windows");
		Component dialog = Named(save.parent, dialogType);
		Make.Set(dialog, "layer", "Windows");
		save.gameObject.AddComponent<SavegameSaveDialogNameBinding>();
		Text(save, "Header", typeof(SavegameSaveDialogHeaderText));
		NameField(save);
		Make.Object("Save", save, typeof(UnityEngine.UI.Button), typeof(SavegameSaveDialogSaveButton));
		Make.Object("Cancel", save, typeof(UnityEngine.UI.Button), typeof(SavegameSaveDialogCancelButton));
	}

	/// <summary>A component on a screen's object, which its services provider lets the screen's openers find by the screen's name.</summary>
	private static Component Named(Transform screen, Type type)
	{
		screen.gameObject.AddComponent<HierarchyServicesProvider>();
		return screen.gameObject.AddComponent(type);
	}

	/// <summary>A button that opens a savegame browser, first setting the screens that the browser's Back and Load then set.</summary>
	private static void BrowserButton(Transform parent, string name, string browser, string stateAfterBack, string stateAfterLoad)
	{
		LayerButton(parent, name, "Screens", browser, typeof(SetSavegameBrowserStateAfterBackButton), typeof(SetSavegameBrowserStateAfterLoadButton));
		Transform button = parent.Find(name);
		Make.Set(Make.Set(button.GetComponent<SetSavegameBrowserStateAfterBackButton>(), "savegameBrowserName", browser), "state", stateAfterBack);
		Make.Set(Make.Set(button.GetComponent<SetSavegameBrowserStateAfterLoadButton>(), "savegameBrowserName", browser), "state", stateAfterLoad);
	}

	/// <summary>A Save button that opens a save dialog's window, first setting the window that the dialog's Save and Cancel then set: none.</summary>
	private static void SaveDialogButton(Transform parent, string dialog)
	{
		LayerButton(parent, "Save", "Windows", dialog, typeof(SetSavegameSaveDialogStateAfterSaveButton), typeof(SetSavegameSaveDialogStateAfterCancelButton));
		Transform button = parent.Find("Save");
		Make.Set(Make.Set(button.GetComponent<SetSavegameSaveDialogStateAfterSaveButton>(), "savegameSaveDialogName", dialog), "state", "");
		Make.Set(Make.Set(button.GetComponent<SetSavegameSaveDialogStateAfterCancelButton>(), "savegameSaveDialogName", dialog), "state", "");
	}

	/// <summary>A name input that writes what is typed into the dialog's name, wired as the scene file wires it.</summary>
	private static void NameField(Transform dialog)
	{
		GameObject field = Make.Object("Name", dialog, typeof(InputField), typeof(NameInputField));
		var input = field.GetComponent<InputField>();
		input.onValueChange.AddPersistentListener(field.GetComponent<NameInputField>(), "OnValueChange", input);
	}

	/// <summary>A button that sets a layer's state; the given components come before the LayerButton, so they act first on a click.</summary>
	private static void LayerButton(Transform parent, string name, string layer, string state, params Type[] components)
	{
		var types = new System.Collections.Generic.List<Type> { typeof(UnityEngine.UI.Button), typeof(GetButtonColors) };
		types.AddRange(components);
		types.Add(typeof(LayerButton));
		GameObject button = Make.Object(name, parent, types.ToArray());
		Make.Set(button.GetComponent<LayerButton>(), "layer", layer);
		Make.Set(button.GetComponent<LayerButton>(), "state", state);
	}

	/// <summary>A localized text whose token is replaced by its service's value.</summary>
	private static void TokenText(Transform parent, string name, Type textType, string key, string token)
	{
		Component text = Text(parent, name, textType).GetComponent(textType);
		Make.Set(text, "key", key);
		Make.Set(text, "token", token);
	}

	/// <summary>The GUI's parts stand in front of its camera, so they can be seen and hit.</summary>
	private static void InFrontOfCamera(Transform gui)
	{
		foreach (Transform part in gui)
		{
			part.localPosition = new Vector3(0f, 0f, 10f);
		}
	}

	/// <summary>A level scene: the state machine with build, drive and finish screens.</summary>
	public static void Level(string scene)
	{
		anchors = Anchors(scene);
		GameObject root = Make.Object("GameRoot", null, typeof(HierarchyServicesProvider), typeof(LayerManager),
			typeof(LevelStateMachine), typeof(LevelController), typeof(BridgeController), typeof(AutomaticBridgeSavegameSaver),
			typeof(SelectedLevelBinding));
		Make.Layers(root.GetComponent<LayerManager>(), "Screens", "Hud", "Windows", "");

		Transform gui = Canvas("LevelGUI");
		Transform hud = Screen(gui, "Hud");
		// Build sits in a group that a level only driven, whose road is ready-made, bars.
		StateButton(OnlyDriving(hud, "Building", true), "Build", LevelState.Build, LevelState.Drive);
		StateButton(hud, "Drive", LevelState.Drive, LevelState.Build, LevelState.Drive);
		Make.Set(Shown(hud, "BuildControls", typeof(LevelStateVisibility)), "levelStates", new[] { LevelState.Build });
		Make.Set(Shown(hud, "DriveControls", typeof(LevelStateVisibility)), "levelStates", new[] { LevelState.Drive });
		Make.Object("Exit", hud, typeof(UnityEngine.UI.Button), typeof(ExitLevelButton));
		Bridge(root, hud);
		BrowserButton(hud, "Constructions", "ConstructionBrowser", "Hud", "Hud");
		SaveDialogButton(hud, "SaveConstruction");
		BrowserButton(hud, "Replays", "ReplaySavegameBrowser", "Hud", "Hud");
		ConstructionBrowser(gui);
		// The level's own replays, listed as its bridges are; a load replays them in drive mode.
		SavegameGrid(LevelSavegameBrowser(gui, "ReplaySavegameBrowser", typeof(ReplaySavegameBrowser), typeof(HasReplaySavegamesBinding)), typeof(ReplaySavegameGridItems),
			"ReplaySavegameBrowser", typeof(SavegameToReplaySavegameBinding), typeof(ReplaySavegameRenameDialog), typeof(ReplaySavegameDeleteDialog), ReplayContext.ReplayContexts.DriveMode);
		Replay(root, gui, hud);

		SaveDialog(gui, "SaveConstruction", typeof(BridgeSavegameSaveDialog));

		Transform finish = Screen(gui, "LevelFinishWindow");
		finish.parent.gameObject.AddComponent<OpenLevelFinishScreen>();
		StateButton(finish, "Retry", LevelState.Build);
		Make.Object("Next", finish, typeof(UnityEngine.UI.Button), typeof(NextLevelButton));
		Make.Object("Exit", finish, typeof(UnityEngine.UI.Button), typeof(ExitLevelButton));
		LevelServices(root, gui);
		Ui(root, gui);
		Drive(root, gui, scene);
		Presentation(root);
		World(root, scene);

		InFrontOfCamera(gui);
		root.SetActive(true);
		gui.gameObject.SetActive(true);
		if (Row(scene).onlyDriving)
		{
			// A level only driven holds a ready-made road across the gap, as a scene file would hold its links, with a bump
			// before the far bank that lifts the vehicle for a moment.
			root.GetComponent<BridgeController>().SetBridgeFromSaveData(Road(anchors[0], bump - new Vector2(0.5f, 0.25f), bump, bump + new Vector2(0.5f, -0.25f), anchors[1]));
		}
	}

	/// <summary>
	/// A GUI root named as the code looks it up, with its camera and a canvas drawn by that camera; the camera is
	/// orthographic, a screen pixel to a unit, so a screen point maps back to the GUI at any depth.
	/// </summary>
	private static Transform Canvas(string name)
	{
		GameObject gui = Make.Object(name, null);
		CameraCanvas(gui);
		gui.AddComponent<EventSystem>();
		return gui.transform;
	}

	/// <summary>The camera and the canvas that it draws, on a GUI root or on a canvas of its own within one.</summary>
	private static Canvas CameraCanvas(GameObject gui)
	{
		Camera camera = gui.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = UnityEngine.Screen.height / 2f;
		var canvas = gui.AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = camera;
		return canvas;
	}

	/// <summary>A screen of a layer ("Screens" unless given), shown while the layer is in the state named like it.</summary>
	private static Transform Screen(Transform parent, string name, string layer = "Screens")
	{
		GameObject screen = Make.Object(name, parent, typeof(LayerVisibility));
		Make.Set(screen.GetComponent<LayerVisibility>(), "layer", layer);
		return Make.Object("Content", screen.transform).transform;
	}

	/// <summary>A scrolling list that a browser fills with one entry per element; it stops drifting once it has slid in.</summary>
	private static GameObject Carousel(Transform parent, string name, Type browserType, string prefabField, GameObject prefab)
	{
		GameObject list = Make.Object(name, parent, typeof(ScrollRect), typeof(VisibilityRectTweener2), typeof(ScrollRectStopper), typeof(SelectionFocus),
			typeof(ScrollPositionSnapper), browserType);
		Transform content = Make.Object("Content", list.transform).transform;
		// The content is wider than the list, so that it scrolls.
		((RectTransform)content).sizeDelta = new Vector2(1000f, 100f);
		list.GetComponent<ScrollRect>().content = (RectTransform)content;
		Make.Set(list.GetComponent<SelectionFocus>(), "contentTransform", content);
		Make.Set(list.GetComponent<ScrollPositionSnapper>(), "contentTransform", content);
		Make.Set(list.GetComponent(browserType), "contentParent", content);
		Make.Set(list.GetComponent(browserType), prefabField, prefab);
		return list;
	}

	private static GameObject Text(Transform parent, string name, Type textType)
	{
		return Make.Object(name, parent, typeof(Text), textType);
	}

	/// <summary>An object whose visibility component shows or hides its one child.</summary>
	private static Component Shown(Transform parent, string name, Type visibilityType)
	{
		GameObject shown = Make.Object(name, parent, visibilityType);
		Make.Object("Shown", shown.transform);
		return shown.GetComponent(visibilityType);
	}

	/// <summary>An object whose visibility, inverted, shows its one child while the condition is false; returns that child.</summary>
	private static Transform Unless(Transform parent, string name, Type visibilityType)
	{
		return Make.Set(Shown(parent, name, visibilityType), "invert", true).transform.GetChild(0);
	}

	/// <summary>A group whose buttons are usable only in a level only driven, or (inverted) only in the others.</summary>
	private static Transform OnlyDriving(Transform parent, string name, bool invert)
	{
		GameObject group = Make.Object(name, parent, typeof(CanvasGroup), typeof(OnlyDrivingInteractability));
		Make.Set(group.GetComponent<OnlyDrivingInteractability>(), "invert", invert);
		return group.transform;
	}

	/// <summary>A button that switches the level to a state, usable only in the given states when any are given.</summary>
	private static void StateButton(Transform parent, string name, LevelState state, params LevelState[] usableIn)
	{
		GameObject button = Make.Object(name, parent, typeof(UnityEngine.UI.Button), typeof(LevelStateButton));
		Make.Set(button.GetComponent<LevelStateButton>(), "levelState", state);
		if (usableIn.Length > 0)
		{
			button.AddComponent<CanvasGroup>();
			Make.Set(button.AddComponent<LevelStateInteractability>(), "levelStates", usableIn);
		}
	}
}
