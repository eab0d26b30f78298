/*
 * Specializes the savegame browser for bridge savegames. Selecting stores the entry in the shared
 * Levels object's selectedBridgeSavegame field, and IsSelected compares against that field by
 * reference. Loading goes to the injected ISavegameLoader, and each level supplies its
 * bridgeSavegames list for the listing.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class BridgeSavegameBrowser : SavegameBrowser
{
    [Injected]
    private ISavegameLoader savegameLoader;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out savegameLoader));
    }

    public override void SelectSavegame(ISavegame savegame)
    {
        // This is a direct cast: a savegame of another type throws here, while null clears the
        // selection.
        levels.selectedBridgeSavegame = (BridgeSavegame)savegame;
    }

    protected override void LoadSavegame(ISavegame savegame)
    {
        savegameLoader.Load(savegame);
    }

    public override bool IsSelected(ISavegame savegame)
    {
        return levels.selectedBridgeSavegame == (BridgeSavegame)savegame;
    }

    public override string GetHeader()
    {
        return localizer.Text("LC_ConstructionBrowser_Header");
    }

    public override string GetNoSavegamesAvailableMessage()
    {
        return localizer.Text("LC_ConstructionBrowser_NoFiles");
    }

    protected override IEnumerable<ISavegame> GetSavegames(Level level)
    {
        return level.bridgeSavegames.Cast<ISavegame>();
    }
}
