/*
 * Turns all direct children on or off to follow the tutorial's hint setting. Once the tutorial
 * service is ready, it subscribes to the change event and applies the current value immediately,
 * so the children start in the right state.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TutorialHintsVisibility : InitializationBehaviour
{
    private Tutorial tutorial;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out tutorial)
        );

        tutorial.HintsVisibilityChanged += OnHintsVisibilityChanged;
        OnHintsVisibilityChanged(tutorial.showHints);
    }

    private void OnHintsVisibilityChanged(bool visible)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(visible);
        }
    }
}
