/// <summary>
/// Objective that holds the score required, fixed when it is constructed.
/// </summary>
public class ScoreObjective : IObjective
{
    public readonly int requiredScore;

    public ScoreObjective(int requiredScore) {
        this.requiredScore = requiredScore;
    }
}
