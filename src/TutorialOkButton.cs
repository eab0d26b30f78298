using TordeRel;
using System.Collections;

public class TutorialOkButton : Button
{
    Tutorial tutorial;

    protected override IEnumerable AwakeEx()
    {
        // Wait till awake of services referenced in this class
        return WaitAll(base.AwakeEx(), GetService(out tutorial));
    }

    /// <summary>
    /// The tutorial reacts to the event name, so this string must match what the tutorial listens
    /// for.
    /// </summary>
    protected override void OnClicked()
    {
        tutorial.FireTutorialEvent("TutorialOk");
    }
}
