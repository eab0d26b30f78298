using System;
using System.Collections;
using System.IO;
using TordeRel;
using UnityEngine;

/// <summary>
/// Keeps one payload file per savegame id under Application.persistentDataPath, in a folder per
/// savegame type. Names, ids and times live in the profile, so writing the metadata saves the
/// profile.
/// </summary>
public abstract class SavegameStorage<T> : InitializationBehaviour where T : ISavegame
{
	private AutomaticProfileSaver automaticProfileSaver;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(out automaticProfileSaver)
		);
	}

	public static bool Exists(T savegame)
	{
		return File.Exists(GetPath(savegame));
	}

	/// <summary>
	/// Null when the payload cannot be read.
	/// </summary>
	public byte[] LoadSavegame(T savegame)
	{
		try
		{
			return File.ReadAllBytes(GetPath(savegame));
		}
		catch (Exception e)
		{
			Debug.LogError("Could not load savegame " + savegame.id + ": " + e);
			return null;
		}
	}

	/// <summary>
	/// Stores the payload and sets the savegame's last write time.
	/// </summary>
	public void WriteSavegame(T savegame, byte[] data)
	{
		string path = GetPath(savegame);
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
			savegame.lastWriteTime = DateTime.UtcNow;
		}
		catch (Exception e)
		{
			Debug.LogError("Could not write savegame " + savegame.id + ": " + e);
		}
	}

	public void WriteSavegameMetaData()
	{
		automaticProfileSaver.Write();
	}

	public void DeleteSavegame(T savegame)
	{
		try
		{
			File.Delete(GetPath(savegame));
		}
		catch (Exception e)
		{
			Debug.LogError("Could not delete savegame " + savegame.id + ": " + e);
		}
	}

	private static string GetPath(T savegame)
	{
		return Path.Combine(Application.persistentDataPath, typeof(T).Name + "s", savegame.id + ".bytes");
	}
}
