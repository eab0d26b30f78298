using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using TordeRel;

/// <summary>
/// Keeps a chosen content child at a fixed horizontal viewport position by searching for the scroll
/// position each frame.
/// </summary>
public class SelectionFocus : InitializationBehaviour
{
    public bool clampScrollPosition = false;

    private GameObject focusObject = null;
    private Camera guiCamera;
    /// <summary>
    /// True while the user drags or a fade runs; the per-frame search is skipped then so it does
    /// not fight the motion.
    /// </summary>
    bool draggedOrAnimating = false;
    private ScrollRect scrollRect;
    private VisibilityRectTweener2 visibilityTweener;

    private int packageCount {
        get {
            return contentTransform.childCount;
        }
    }

    [SerializeField]
    private Transform contentTransform;

    protected override IEnumerable AwakeEx() {
        scrollRect = GetComponent<ScrollRect>();
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out visibilityTweener)
        );
        visibilityTweener.FadeStarted += OnFadeStarted;
        visibilityTweener.FadeInCompleted += OnFadeInCompleted;

        // Needs an object named "MainMenuGUI" with a camera in the scene; otherwise later viewport
        // lookups fail.
        guiCamera = GameObject.Find("MainMenuGUI").camera;
    }

    protected override void OnEnableEx() {
        base.OnEnableEx();
    }

    /// <summary>
    /// Stopping coroutines and clearing the flag lets focusing resume once the component is enabled
    /// again.
    /// </summary>
    protected override void OnDisableEx() {
        base.OnDisableEx();
        StopAllCoroutines();
        draggedOrAnimating = false;
    }

    public void OnDragBegin () {
        StopAllCoroutines();
        draggedOrAnimating = true;
    }

    void OnFadeStarted () {
        draggedOrAnimating = true;
    }

    void OnFadeInCompleted () {
        draggedOrAnimating = false;
    }

    void Update() {
        if (focusObject != null && !draggedOrAnimating) {
            FindScrollRectPosition(guiCamera, focusObject, 0.3f);
        }
    }

    /// <summary>
    /// targetXPos is in viewport units, 0 to 1; 0.3 puts the focus object at 30% of the screen
    /// width.
    /// </summary>
    private void FindScrollRectPosition(Camera guiCamera, GameObject focusObject, float targetXPos) {
        float margin = 0.01f;

        // Within 1% of the target nothing moves, so the scroll rect is left alone once settled.
        if(Mathf.Abs(targetXPos - guiCamera.WorldToViewportPoint(focusObject.transform.position).x) < margin) {
            return;
        }

        // Searches beyond the normal 0..1 range, from -1 to 2, so edge entries can still reach the
        // target spot.
        Vector2 normPosEstimate = new Vector2(-1f, 2f);
        bool foundPreciseEnough = false;
        // At most 100 halvings; the interval shrinks from width 3 to about 3/2^100, far below the
        // margin.
        int iterationsRemaining = 100;

        float estimatedError = Mathf.Infinity;
        float errorAtLowerEstimate = Mathf.Infinity;
        float errorAtUpperEstimate = Mathf.Infinity;

        // loop till the desired position of the "focusObject" has been found 
        // (or till there's no more need in searching for a better position)
        while (!foundPreciseEnough && iterationsRemaining > 0) {
            scrollRect.horizontalNormalizedPosition = normPosEstimate.x;        // set current interpolation estimate as position of scrollRect
            errorAtLowerEstimate = Mathf.Abs(targetXPos - guiCamera.WorldToViewportPoint(focusObject.transform.position).x);        // evaluate the current distance between the focusObject and the targetXPos on screen

            scrollRect.horizontalNormalizedPosition = normPosEstimate.y;        // set the max interpolated upper normalized estimate as the position of the scrollRect
            errorAtUpperEstimate = Mathf.Abs(targetXPos - guiCamera.WorldToViewportPoint(focusObject.transform.position).x);        // evaluate the current distance between the focusObject and the targetXPos on screen

            // divide the section between x and y of the estimate-vector into halves and continue searching the better place ...
            if (errorAtLowerEstimate < errorAtUpperEstimate) {
                estimatedError = errorAtLowerEstimate;
                // Lower end is closer, so the upper bound moves halfway down; e.g. (-1, 2) becomes
                // (-1, 0.5).
                normPosEstimate.y = normPosEstimate.y - Mathf.Abs(normPosEstimate.y - normPosEstimate.x) / 2f;
                scrollRect.horizontalNormalizedPosition = normPosEstimate.x;
            } else {
                estimatedError = errorAtUpperEstimate;
                // Ties go to the upper end, so the lower bound moves halfway up; e.g. (-1, 2)
                // becomes (0.5, 2).
                normPosEstimate.x = normPosEstimate.x + Mathf.Abs(normPosEstimate.y - normPosEstimate.x) / 2f;
            }
            
            if (estimatedError < margin) {
                foundPreciseEnough = true;
            }
            iterationsRemaining--;
        }

        // Without clamping the scroll rect may rest outside 0..1, showing overscroll past the
        // content.
        if (clampScrollPosition) {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp (scrollRect.horizontalNormalizedPosition, 0f, 1f);
        }
    }

    /// <summary>
    /// Index is 1-based and counts only non-padding children; an index out of range leaves the
    /// focus unchanged.
    /// </summary>
    public void FocusOnEntry(int index) {
        int checkIndex = 1;
        foreach (Transform child in contentTransform) {
            if (child.name.Contains("Padding")) {
                // child is a padding-element, do nothing
            } else {
                if(index == checkIndex) {
                    focusObject = child.gameObject;
                    break;
                } else {
                    checkIndex++;
                }
            }
        }
    }
}
