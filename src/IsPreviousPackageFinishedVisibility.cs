/*
 * Sets visibility to whether every level of the bound package's previous package is passed, which
 * is true when there is none. It is rechecked when Levels or the binding changes.
 */
using System.Collections;
using TordeRel;

public class IsPreviousPackageFinishedVisibility : Visibility {
	[Injected]
	private Levels levels;
	[Injected]
	private IBinding<LevelPackage> levelPackage;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levels), GetService( out levelPackage));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(levels, levelPackage)) {
			SetVisible( levelPackage.Data.IsPreviousPackageFinished());
		}
	}
}
