/*
 * On click, selects the bound package together with its first level in the Levels service, unless
 * that package is already selected.
 */
using System.Collections;
using TordeRel;

public class SelectLevelPackageButton : Button {
	private IBinding<LevelPackage> levelPackageBinding;
	private Levels levels;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levelPackageBinding), GetService( out levels));
	}

	protected override void OnClicked() {
		LevelPackage levelPackage = this.levelPackageBinding.Data;
		if (levelPackage != levels.selectedLevelPackage) {
			// Requires the package to have at least one level; indexing an empty levels list
			// throws here.
			levels.SetSelectedLevelPackageAndLevel(levelPackage, levelPackage.levels[0]);
		}
	}
}
