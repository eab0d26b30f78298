/*
 * Abstract base for save dialogs. It prefills a Name with a localized default, passes it to the
 * subclass's CreateNewSavegame on Save, and then sets the configured layer to stateAfterSave.
 * Cancel only sets stateAfterCancel. Subclasses supply the header text and the localization key
 * for the default name.
 */
using TordeRel;

using System;

using UnityEngine;

public abstract class SavegameSaveDialog : InitializationBehaviour
{
    [SerializeField]
    private string layer ;
    [SerializeField]
    public string stateAfterSave ;
    [SerializeField]
    public string stateAfterCancel ;
    private LayerVisibility layerVisibility ;
    private LayerManager layerManager ;
    protected Localizer localizer;
    [NonSerialized]
    public Name name = new Name() ;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out layerVisibility),
                GetService(out layerManager),
                GetService(out localizer)) ;
        CreateName() ;
    }

    private void CreateName()
    {
        name.name = localizer.Text(GetNameLocalizationKey()) ;
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        // When the layer becomes visible, or the language changes while it is visible, the name is
        // reset to the localized default. This discards any earlier edit, and SetChanged signals
        // the update.
        if(HasChanged(layerVisibility, localizer)) {
            if(layerVisibility.AreChildrenVisible) {
                CreateName() ;
                SetChanged() ;
            }
        }
    }

    protected abstract void CreateNewSavegame( string name ) ;

    public void Save()
    {
        CreateNewSavegame(name.name) ;
        layerManager.Set(layer, stateAfterSave) ;
    }

    public void Cancel()
    {
        layerManager.Set(layer, stateAfterCancel) ;
    }

    public abstract string GetHeader() ;
    public abstract string GetNameLocalizationKey();
}
