/*
 * Listens for the tweener to report that its fade-in is complete. At that point the ScrollRect's
 * velocity is zeroed and its movement stopped, so inertia from before or during the fade does not
 * keep scrolling the content.
 */
using System.Collections;

using TordeRel;

using UnityEngine;
using UnityEngine.UI;

public class ScrollRectStopper : InitializationBehaviour
{
    [Injected]
    private VisibilityRectTweener2 visibilityRectTweener ;
    private ScrollRect scrollRect ;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out visibilityRectTweener)) ;
        visibilityRectTweener.FadeInCompleted += OnFadeInCompleted ;
        scrollRect = GetComponent<ScrollRect>() ;
    }

    private void OnFadeInCompleted()
    {
        scrollRect.velocity = Vector2.zero ;
        scrollRect.StopMovement() ;
    }
}
