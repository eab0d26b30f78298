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
	/// <param name="scoring">Scoring.</param>
	protected override void GetValueString(LevelFinishScoreDisplay scoring, out string serviceString)
	{
		// Fills the token with the counting total score. The text updates after each SetChanged
		// during the count-up.
		serviceString = scoring.totalScore.ToString();
	}
}
