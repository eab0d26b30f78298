/// <summary>
/// A hold button: told when a finger goes down on it and when that finger lifts.
/// </summary>
public interface IDownUpButton
{
	void OnDown();
	void OnUp();
}
