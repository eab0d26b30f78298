/*
 * Displays the score display's green stars score as a plain number.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalGreenStarsScoreText : UIText<LevelFinishScoreDisplay>
{
	protected override string GetText(LevelFinishScoreDisplay scoreDisplay)
	{
		return scoreDisplay.totalGreenStarsScore.ToString();
	}
}
