/*
 * Chooses the localized unlock hint for a package. It shows the coins text in a free version
 * without the premium upgrade, which is the same flag test as in
 * LevelPackage.IsUnlockableWithCoins, and the previous-campaign text otherwise.
 */
using System.Collections;
using TordeRel;

public class LevelPackageUnlockConditionsText : UIText3<IBinding<LevelPackage>, Levels, BridgeConstructorApplication> {
	private Localizer localizer;
	private Profile profile;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out localizer), GetService(out profile));
	}

	protected override string GetText(IBinding<LevelPackage> levelPackage, Levels levels, BridgeConstructorApplication application) {
		if (application.isFreeVersion && !this.profile.isFreeVersionWithPremiumUpgrade) {
			return this.localizer.Text("LC_CampaignUnlock_Coins");
		}
		return localizer.Text("LC_CampaignUnlock_PreviousCampaign");
	}
}
