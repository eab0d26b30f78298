/*
 * Shows the tutorial's current message by looking up its localization key in the localizer. The
 * UIText base refreshes the text on service changes.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public class TutorialMessageText : UIText<Tutorial>
{
    Localizer localizer;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(out localizer));
    }

    protected override string GetText(Tutorial tutorial)
    {
        return localizer.Text(tutorial.currentTutorialLocalizationKey);
    }
}
