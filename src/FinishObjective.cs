/// <summary>
/// Objective that carries no data, so the grid prefab provider tells it apart by its type alone.
/// </summary>
public class FinishObjective : IObjective 
{
}
