/*
 * Displays the score display's flips score as a plain number.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalFlipsScoreText : UIText<LevelFinishScoreDisplay>
{
	protected override string GetText(LevelFinishScoreDisplay scoreDisplay)
	{
		return scoreDisplay.totalFlipsScore.ToString();
	}
}
