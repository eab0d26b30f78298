using System.Collections;
using UnityEngine;
using TordeRel;

/// <summary>
/// Next level request.
/// </summary>
public class NextLevelRequest : InitializationBehaviour 
{
	private Levels levels;

	/// <summary>
	/// Holds the level to select after the main menu loads. NextLevelSetter applies it and then
	/// clears it.
	/// </summary>
	public LevelPackage nextLevelPackage 
	{ 
		get; 
		private set; 
	}

	public Level nextLevel 
	{ 
		get; 
		private set; 
	}


	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<Levels>(out levels)
		);
	}

	/// <summary>
	/// Sets the next.
	/// </summary>
	/// <param name="levelPackage">Next level package.</param>
	/// <param name="level">Next level.</param>
	public void SetNext(LevelPackage levelPackage, Level level)
	{
		// An inconsistent package and level pair is ignored, and any earlier request is kept.
		if(!levels.IsConsistent(levelPackage, level, "NextLevel"))
		{
			return;
		}

		nextLevelPackage = levelPackage;
		nextLevel = level;
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		nextLevelPackage = null;
		nextLevel = null;
	}
}
