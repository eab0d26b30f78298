using System;
using System.IO;
using TordeRel;
using UnityEngine;

/// <summary>
/// Keeps the serialized profile in one file under Application.persistentDataPath.
/// </summary>
public class ProfileStorage : InitializationBehaviour
{
	private static string path
	{
		get { return Path.Combine(Application.persistentDataPath, "Profile.bytes"); }
	}

	/// <summary>
	/// False when no profile was stored yet or the file cannot be read.
	/// </summary>
	public bool TryRead(out byte[] data)
	{
		data = null;
		if (File.Exists(path))
		{
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				Debug.LogError("Could not read profile from " + path + ": " + e);
			}
		}
		return data != null;
	}

	/// <summary>
	/// Writes a temporary file first and then replaces the profile, so an interrupted write keeps
	/// the previous profile.
	/// </summary>
	public void Write(byte[] data)
	{
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string temporaryPath = path + ".tmp";
			File.WriteAllBytes(temporaryPath, data);
			File.Move(temporaryPath, path, true);
		}
		catch (Exception e)
		{
			Debug.LogError("Could not write profile to " + path + ": " + e);
		}
	}
}
