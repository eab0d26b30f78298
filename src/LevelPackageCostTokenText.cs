/*
 * Supplies the bound package's configured cost, converted to a string, as the value for token
 * replacement in a localized text.
 */
using TordeRel;

public class LevelPackageCostTokenText : TokenReplacingLocalizedText<IBinding<LevelPackage>> {
	protected override void GetValueString(IBinding<LevelPackage> service, out string serviceString) {
		serviceString = service.Data.configuration.cost.ToString();
	}
}
