/*
 * Builds a level caption from a localized prefix, the package index and the level index,
 * optionally upper-cased. It returns "n/a" when unbound or when the level has no package.
 */
using System.Collections;
using TordeRel;

public class LevelNameText : UIText<IBinding<Level>> {
	private Localizer localizer;

	public bool upperCase;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll( base.AwakeEx(), GetService( out localizer));
	}

	protected override string GetText(IBinding<Level> levelBinding) {
		if (!levelBinding.IsBound || levelBinding.Data.levelPackage == null) {
			return "n/a";
		}

		Level level = levelBinding.Data;

		// For package 2, level 5 this yields the localized word followed by " 2-5".
		string levelName = localizer.Text( "LC_Levels_Name") + " "
		                          + level.levelPackage.index + "-"
		                          + level.index;
		if (this.upperCase) {
			return levelName.ToUpper();
		}
		return levelName;
	}
}
