using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Global score text.
/// </summary>
public class GlobalScoreText : TokenReplacingLocalizedText<Levels> 
{
	/// <summary>
	/// Gets the value string.
	/// </summary>
	/// <returns>The value string.</returns>
	/// <param name="levels">Levels.</param>
	protected override void GetValueString(Levels levels, out string serviceString)
	{
		// Shows the global score after it passes through Leaderboards.AdjustScore, not the raw
		// value.
		serviceString = Leaderboards.AdjustScore (levels.globalScore).ToString ();
	}
}
