/*
 * Exposes the save dialog's Name object as a binding. It is the same instance that Save reads.
 */
using TordeRel;

public class SavegameSaveDialogNameBinding : Binding<Name>
{
    private SavegameSaveDialog savegameSaveDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out savegameSaveDialog));
    }

    protected override Name GetData()
    {
        return savegameSaveDialog.name;
    }
}
