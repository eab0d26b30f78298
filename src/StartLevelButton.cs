/*
 * When clicked, reports the selected level to the stunts tracker and then asks the level loader to
 * load that level, in that order.
 */
using TordeRel;
using System.Collections;

public class StartLevelButton : Button
{
	private Levels levelManager;
	private LevelLoader levelLoader;
	private StuntsTracker stuntsTracker;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
			base.AwakeEx(),
			GetService(out levelManager),
			GetService(out levelLoader),
			GetService(out stuntsTracker)
		);
	}

	protected override void OnClicked () {
		stuntsTracker.TrackLevelEntered(levelManager.selectedLevel);
		levelLoader.LoadLevel(levelManager.selectedLevel); 
	}
}
