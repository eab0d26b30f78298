using System.Collections;
using TordeRel;

/// <summary>
/// New highscore visibility.
/// </summary>
public class NewHighscoreVisibility : Visibility
{
	private Scoring scoring;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
	    return WaitAll(
            base.AwakeEx(),
			GetService<Scoring>(out scoring)
        );
	}

	/// <summary>
	/// The the service has changed.
	/// </summary>
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged ();

		if (HasChanged (scoring)) 
		{
			// Follows isNewHighscore on every scoring change, so the element hides again when the
			// flag turns false.
			SetVisible (scoring.isNewHighscore);
		}
	}
}
