/// <summary>
/// Objective that holds the number of stars required, fixed when it is constructed.
/// </summary>
public class StarsObjective : IObjective
{
    public readonly int requiredStars;

    public StarsObjective(int requiredStars) {
        this.requiredStars = requiredStars;
    }
}
