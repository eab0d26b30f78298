/*
 * Makes the bound level the selected one, together with its own level package, when clicked.
 */
using System.Collections;
using TordeRel;

public class SelectLevelButton : Button {
    private IBinding<Level> levelBinding;
    private Levels levels;
    
	protected override IEnumerable AwakeEx() {
		return WaitAll(
            base.AwakeEx(),
            GetService(out levelBinding),
            GetService(out levels)
		);
	}

    protected override void OnClicked() {
        var level = levelBinding.Data;
        // Clicking the level that is already selected makes no new selection.
        if (level != levels.selectedLevel) {
            levels.SetSelectedLevelPackageAndLevel(level.levelPackage, level);
        }
    }
}
