/*
 * Text made of the localized high score label, a colon, and the selected level's score; it shows 0
 * when no level is selected.
 */
using TordeRel;
using System.Collections;

public class SelectedLevelHighScoreText : UIText<Levels>
{
	private Localizer localizer;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
			GetService(out localizer)
		);
	}

	protected override string GetText (Levels levelManager)
	{
		var highScoreString = localizer.Text ("LC_Levels_HighScore") + ": ";
		if (levelManager.selectedLevel != null) {
			return highScoreString + levelManager.selectedLevel.score;
		} else {
			return highScoreString + "0";
		}
	}
}
