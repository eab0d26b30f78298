/*
 * Shows collected over total unlock items for the bound package, such as "3/10", or "n/a" while
 * unbound.
 */
using TordeRel;

public class LevelPackageUnlockItemsText : UIText<IBinding<LevelPackage>> {
	protected override string GetText(IBinding<LevelPackage> levelPackage) {
		if (!levelPackage.IsBound) {
			return "n/a";
		}
		return levelPackage.Data.collectedUnlockItems + "/" + levelPackage.Data.totalUnlockItems;
	}
}
