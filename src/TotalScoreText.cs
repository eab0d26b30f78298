using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Total score text.
/// </summary>
public class TotalScoreText : TokenReplacingLocalizedText<LevelFinishScoreDisplay> 
{
	/// <summary>
	/// Gets the value string.
	/// </summary>
	/// <returns>The value string.</returns>
	/// <param name="scoreDisplay">Score display.</param>
	protected override void GetValueString(LevelFinishScoreDisplay scoreDisplay, out string serviceString)
	{
		// Fills the token with the counting total score. The text updates after each SetChanged
		// during the count-up.
		serviceString = scoreDisplay.totalScore.ToString();
	}
}
