/*
 * Consumes a pending NextLevelRequest once services are ready: if a next level was requested, it
 * selects that package and level and clears the request so it applies only once.
 */
using System.Collections;
using TordeRel;

/// <summary>
/// Next level setter.
/// </summary>
public class NextLevelSetter : InitializationBehaviour 
{
	private Levels levels;
	private NextLevelRequest nextLevelRequest;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<Levels>(out levels),
			GetService<NextLevelRequest>(out nextLevelRequest)
		);

		if (nextLevelRequest.nextLevel != null) 
		{
			levels.SetSelectedLevelPackageAndLevel (nextLevelRequest.nextLevelPackage, nextLevelRequest.nextLevel);

			nextLevelRequest.Clear ();
		}
	}
}
