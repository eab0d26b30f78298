/*
 * Abstract base for rename dialogs. Rename passes the edited name to the subclass's RenameSavegame
 * and then sets the configured layer to stateAfterRename. Cancel only sets stateAfterCancel. The
 * name object is handed out by reference through SavegameRenameDialogNameBinding.
 */
using TordeRel;

using System;

using UnityEngine;

public abstract class SavegameRenameDialog : InitializationBehaviour
{
    private LayerManager layerManager;
    [SerializeField]
    private string layer;
    [SerializeField]
    private string stateAfterRename;
    [SerializeField]
    private string stateAfterCancel;
    [NonSerialized]
    public Name name = new Name() ;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out layerManager));
    }

    protected abstract void RenameSavegame( string name );

    public void Rename()
    {
        RenameSavegame(name.name);
        layerManager.Set(layer, stateAfterRename);
    }

    public void Cancel()
    {
        layerManager.Set(layer, stateAfterCancel);
    }
}
