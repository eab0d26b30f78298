/*
 * Shows its element only while the injected HasSavegamesBinding reports savegames. Visibility is
 * recomputed on every service change, without checking which service changed.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;

public class HasSavegamesVisibility : Visibility
{
    private HasSavegamesBinding hasSavegamesBinding;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out hasSavegamesBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(hasSavegamesBinding.Data);
    }
}
