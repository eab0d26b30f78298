/// <summary>
/// Grid of IObjective items, with no members beyond its generic base.
/// </summary>
public class ObjectivesGrid : Grid<IObjective>
{
}
