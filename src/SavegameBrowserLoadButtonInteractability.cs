/*
 * Makes the load button clickable only when a savegame entry is bound and the has-savegames
 * binding is true. This is recomputed on every service change.
 */
using TordeRel;
using System.Collections;

public class SavegameBrowserLoadButtonInteractability : Interactability
{
    private IBinding<ISavegame> savegameBinding;
    private HasSavegamesBinding hasSavegamesBinding;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out savegameBinding),
            GetService(out hasSavegamesBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        SetInteractable(savegameBinding.IsBound && hasSavegamesBinding.Data);
    }
}
