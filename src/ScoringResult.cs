/// <summary>
/// Outcome of a drive; saved with each replay. Undecided must stay the default value.
/// </summary>
public enum ScoringResult
{
	Undecided,
	LevelSolved,
	LevelFailed
}
