/*
 * Base for delete confirmation dialogs. Delete runs the subclass's DeleteSavegame and then sets
 * the configured layer to the after-delete state, while Cancel only sets the after-cancel state.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class SavegameDeleteDialog : InitializationBehaviour
{
    [SerializeField]
    private string layer;

    [SerializeField]
    private string stateAfterDelete;

    [SerializeField]
    private string stateAfterCancel;

    private LayerManager layerManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out layerManager));
    }

    public void Delete()
    {
        // If the deletion throws, the layer switch below does not run.
        DeleteSavegame();
        layerManager.Set(layer, stateAfterDelete);
    }

    public void Cancel()
    {
        layerManager.Set(layer, stateAfterCancel);
    }

    protected abstract void DeleteSavegame();
}
