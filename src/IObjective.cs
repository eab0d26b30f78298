/// <summary>
/// Marker for the objectives a level lists; the grid picks a prefab per concrete type.
/// </summary>
public interface IObjective
{
}
