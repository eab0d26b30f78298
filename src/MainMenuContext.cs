/*
 * Holds which main-menu context is active; assigning context always calls SetChanged, even when
 * the value does not change.
 */
using UnityEngine;
using TordeRel;

/// <summary>
/// Main menu content type.
/// </summary>
public class MainMenuContext : InitializationBehaviour
{
	public enum Context
	{
		LevelSelection,
		ReplaySelection,
		LevelPackageSelection,
	}

	private Context _context;
	public Context context
	{
		get { return _context; }
		set 
		{ 
			_context = value;
			SetChanged();
		}
	}
}
