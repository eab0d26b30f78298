/*
 * Makes its control interactable exactly when the bound level's configuration has onlyDriving set,
 * evaluating this again in OnServiceChanged.
 */
using System.Collections;
using TordeRel;

public class OnlyDrivingInteractability : Interactability
{
    private IBinding<Level> levelBinding;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
			GetService(out levelBinding)
		);
	}

    protected override void OnServiceChanged ()
    {
        base.OnServiceChanged ();
        SetInteractable(levelBinding.Data.configuration.onlyDriving);
    }
}
