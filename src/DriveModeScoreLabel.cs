/*
 * A text binding that shows Scoring's drive-mode score as a plain number, with no tween.
 */
using UnityEngine;
using UnityEngine.UI;

using TordeRel;

public class DriveModeScoreLabel : UIText<Scoring> {

	protected override string GetText (Scoring scoring)
	{
		return scoring.driveModeScore.ToString ();
	}
}
