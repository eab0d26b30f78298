using TordeRel;

/// <summary>
/// The selected level as a binding, for level scenes and panels that show the selection; it
/// follows every selection change of Levels.
/// </summary>
public class SelectedLevelBinding : ServiceToBinding<Levels, Level>
{
	protected override Level GetData(Levels levels)
	{
		return levels.selectedLevel;
	}
}
