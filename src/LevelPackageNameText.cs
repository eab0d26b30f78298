/*
 * Shows the bound package's localized name, or only its index when onlyNumber is set. It returns
 * an empty string when there is no binding or no package.
 */
using System.Collections;
using TordeRel;

public class LevelPackageNameText : UIText<IBinding<LevelPackage>> {
	private Localizer localizer;
	public bool upperCase;
	public bool onlyNumber;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out localizer));
	}

	protected override string GetText(IBinding<LevelPackage> levelPackage) {
		if (levelPackage != null && levelPackage.Data != null) {
			// upperCase is checked first, so with both flags set the upper-cased full name wins
			// over onlyNumber.
			if (this.upperCase) {
				return levelPackage.Data.GetName(this.localizer).ToUpper();
			}
			if (onlyNumber) {
				return levelPackage.Data.GetIndex();
			}
			return levelPackage.Data.GetName(localizer);
		}
		return string.Empty;
	}
}
