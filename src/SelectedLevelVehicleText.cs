/*
 * Text that names the selected level's vehicle. The vehicle configuration whose id matches the
 * level's vehicleId gives a localization key, shown after a localized label; with no selected
 * level the text is "n/a".
 */
using System.Collections;
using System.Linq;
using TordeRel;

public class SelectedLevelVehicleText : UIText<Levels>
{
	private Localizer localizer;
	private Configuration configuration;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
			base.AwakeEx(),
			GetService(out localizer),
			GetService(out configuration)
		);
	}

	protected override string GetText (Levels levelManager)
	{
		var level = levelManager.selectedLevel;
		if (level != null) {
			// First throws InvalidOperationException when no vehicle configuration has the level's
			// vehicleId.
			var vehicleConfiguration = configuration.vehicleConfigurations.First (v => v.id == level.vehicleId);
			return localizer.Text ("LC_Levels_Vehicle") + ": " + localizer.Text (vehicleConfiguration.localizationKey);
		}
		return "n/a";
	}
}
