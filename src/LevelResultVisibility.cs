/*
 * Shows its target only while the scoring result equals the result set in the inspector,
 * re-checking whenever scoring changes.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class LevelResultVisibility : Visibility
{
	private Scoring scoring;

	[SerializeField]
	private ScoringResult result;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<Scoring>(out scoring)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if(HasChanged(scoring))
		{
			SetVisible(scoring.result == result);
		}
	}
}
