/*
 * Shows the money spent, as reported by Scoring, as plain text.
 */
using UnityEngine;
using TordeRel;

public class BridgeValueLabel: UIText<Scoring>
{
	protected override string GetText(Scoring scoring)
	{
		return scoring.GetSpentMoney().ToString();
	}
}
