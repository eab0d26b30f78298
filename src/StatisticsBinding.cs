using TordeRel;

/// <summary>
/// Exposes the lifetime statistics of the profile as binding data.
/// </summary>
public class StatisticsBinding : ServiceToBinding<Profile, Statistics>
{
	protected override Statistics GetData(Profile profile)
	{
		return profile.statistics;
	}
}
