/// <summary>
/// Loads the payload of a savegame the browser selected.
/// </summary>
public interface ISavegameLoader
{
	void Load(ISavegame savegame);
}
