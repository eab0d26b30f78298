using System.Collections;
using TordeRel;

/// <summary>
/// Exposes the lifetime statistics of the profile as binding data.
/// </summary>
public class StatisticsBinding : Binding<Statistics>
{
	private Profile profile;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(out profile)
		);
	}

	protected override Statistics GetData()
	{
		return profile.statistics;
	}
}
