/*
 * Once its services are available and a level has been loaded before, chooses the main menu screen
 * from MainMenuContext. The choices are level selection, the replay savegame browser, or level
 * package selection.
 */
using System.Collections;

namespace TordeRel
{
    public class SetMainMenuContextOnReturnFromLevel : InitializationBehaviour
    {
        private LayerManager layerManager;
        private LevelLoader levelLoader;
        private Levels levels;
        private MainMenuContext mainMenuContext;

        protected override IEnumerable AwakeEx()
        {
            yield return WaitAll(
                base.AwakeEx(),
                GetService(out layerManager),
                GetService(out levelLoader),
                GetService(out levels),
                GetService(out mainMenuContext)
            );

            // If no level has been loaded, no screen is set here.
            if (!levelLoader.hasLoadedLevel) {
                yield break;
            }

            // Any context not listed in this switch sets no screen.
            switch (mainMenuContext.context) {
                case MainMenuContext.Context.LevelSelection:
                    // A locked selected package shows LevelPackageSelection instead of its level
                    // list.
                    if (levels.selectedLevelPackage.isUnlocked) {
                        layerManager.Set("Screens", "LevelSelection");
                    } else {
                        layerManager.Set("Screens", "LevelPackageSelection");
                    }
                    break;
                case MainMenuContext.Context.ReplaySelection:
                    layerManager.Set("Screens", "ReplaySavegameBrowser");
                    break;
                case MainMenuContext.Context.LevelPackageSelection:
                    layerManager.Set("Screens", "LevelPackageSelection");
                    break;
            }
        }
    }
}
