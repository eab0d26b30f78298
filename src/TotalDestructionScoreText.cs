/*
 * Displays the score display's destruction score as a plain number.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalDestructionScoreText : UIText<LevelFinishScoreDisplay>
{
	protected override string GetText(LevelFinishScoreDisplay scoreDisplay)
	{
		return scoreDisplay.totalDestructionScore.ToString();
	}
}
