using System;

/// <summary>
/// A stored bridge or replay as the savegame browser shows it.
/// </summary>
public interface ISavegame
{
	string id { get; }

	string name { get; }

	/// <summary>
	/// UTC; set by the storage whenever the payload is written.
	/// </summary>
	DateTime lastWriteTime { get; set; }
}
