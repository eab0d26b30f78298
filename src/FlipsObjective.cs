/// <summary>
/// Objective that holds the number of flips required, fixed when it is constructed.
/// </summary>
public class FlipsObjective : IObjective
{
    public readonly int requiredFlips;

    public FlipsObjective(int requiredFlips) {
        this.requiredFlips = requiredFlips;
    }
}
