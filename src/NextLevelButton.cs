/*
 * On click, autosaves, then requests the next level or, after the package's last level, switches
 * the main menu to package selection and requests the next package's first level, then shows a
 * fullscreen ad and loads the main menu.
 */
using System.Collections;

public class NextLevelButton : Button
{
	private AutomaticBridgeSavegameSaver autoSaver;
	private LevelLoader levelLoader;
	private Levels levels;
	private NextLevelRequest nextLevelRequest;
	private MainMenuContext mainMenuContext;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<NextLevelRequest>(out nextLevelRequest),
			GetService<AutomaticBridgeSavegameSaver>(out autoSaver),
			GetService<Levels>(out levels),
			GetService<LevelLoader>(out levelLoader),
			GetService<MainMenuContext>(out mainMenuContext)
		);
	}

	protected override void OnClicked()
	{
		autoSaver.CreateAutosave();

		// Go to next level
		Level next = levels.selectedLevel.next;
		if (next != null)
		{
			nextLevelRequest.SetNext (next.levelPackage, next);
		} 
		else 
		{
			mainMenuContext.context = MainMenuContext.Context.LevelPackageSelection;

			var levelPackage = levels.selectedLevelPackage;
			// With no selected package or no following package, no request is made and the menu
			// just opens on package selection.
			if (levelPackage != null) 
			{
				var nextLevelPackage = levelPackage.next;
				if (nextLevelPackage != null) 
				{
					nextLevelRequest.SetNext (nextLevelPackage, nextLevelPackage.levels [0]);
				}
			}
		}

		TordeRel.AdProvider.AdProvider.ShowFullscreenAd(TordeRel.AdProvider.AdLocation.LevelFinished);

		levelLoader.LoadMainMenu();
	}
}
