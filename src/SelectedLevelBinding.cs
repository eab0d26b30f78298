using System.Collections;
using TordeRel;

/// <summary>
/// The selected level as a binding, for level scenes and panels that show the selection; it
/// follows every selection change of Levels.
/// </summary>
public class SelectedLevelBinding : Binding<Level>
{
	private Levels levels;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(out levels)
		);
	}

	protected override Level GetData()
	{
		return levels.selectedLevel;
	}
}
