/*
 * Shows the target only when the bound level's configured vehicle equals the vehicle string set in
 * the inspector, rechecked whenever the level binding changes.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class LevelConfigurationVehicleVisibility : Visibility {
	[SerializeField] private string vehicle;
	[Injected] private IBinding<Level> levelBinding;

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out levelBinding));
    }

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(this.levelBinding)) {
			SetVisible(levelBinding.Data.configuration.vehicle == vehicle);
		}
	}
}
