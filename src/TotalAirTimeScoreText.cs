/*
 * Displays the score display's air time score as a plain number.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalAirTimeScoreText : UIText<LevelFinishScoreDisplay>
{
	protected override string GetText(LevelFinishScoreDisplay scoreDisplay)
	{
		return scoreDisplay.totalAirTimeScore.ToString();
	}
}
