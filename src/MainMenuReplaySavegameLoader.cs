/*
 * Starts a replay from the main menu. It shows the loading window, makes the replay's level and
 * its package the selection in Levels, then asks the level loader to load that replay.
 */
using TordeRel;
using TordeRel.Replay;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuReplaySavegameLoader : InitializationBehaviour, ISavegameLoader
{
    private LevelLoader levelLoader;
    private Levels levels;
    private LayerManager layerManager;

    void ISavegameLoader.Load(ISavegame savegame)
    {
        layerManager.Set("Windows", "LoadingWindow");

        // This is a direct cast, so any non-replay savegame throws here, after the loading window
        // has already been set.
        var replay = (ReplaySavegame)savegame;
        var level = replay.level;
        levels.SetSelectedLevelPackageAndLevel(level.levelPackage, level);

        levelLoader.LoadReplay(replay);
    }

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out levelLoader),
            GetService(out levels),
            GetService(out layerManager));
    }
}
