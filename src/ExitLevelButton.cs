/*
 * A button that writes an autosave and then loads the main menu; the save runs first, while the
 * level is still loaded.
 */
using System.Collections;
using TordeRel;

public class ExitLevelButton: Button
{
	private AutomaticBridgeSavegameSaver autoSaver;
	private LevelLoader levelLoader;

	protected override IEnumerable AwakeEx()
	{
    return WaitAll( base.AwakeEx(),
		  GetService(out autoSaver),
			GetService(out levelLoader)
		);
	}

	protected override void OnClicked()
	{
		autoSaver.CreateAutosave();
		levelLoader.LoadMainMenu();
	}
}
